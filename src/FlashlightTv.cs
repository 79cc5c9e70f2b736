using GameDataEditor;
using TMPro;
using UnityEngine;

/// <summary>
/// Little TV that previews a flashlight at a given level held by a preview player. The flashlight
/// entity is made from the flashlight's prefab and updated every frame while the player is shown.
/// </summary>
public class FlashlightTv : ViewComponent
{
    public Transform m_flashlightHolder;
    public SpriteAnimation m_playerAnimator;
    public TextMeshProUGUI m_levelLabel;

    private FlashlightEntity m_flashlight;
    private bool m_playerEnabled;

    /// <summary>
    /// Replaces the previewed flashlight; the preview player is switched on.
    /// </summary>
    public void setFlashlight(GDEFlashlightData p_flashlightData, int p_level)
    {
        clearFlashlight();

        GameObject flashlightObject = Instantiate(p_flashlightData.prefab);
        flashlightObject.transform.SetParent(m_flashlightHolder, false);
        flashlightObject.transform.localPosition = Vector3.zero;
        flashlightObject.transform.localScale = Vector3.one;

        m_flashlight = flashlightObject.GetComponent<FlashlightEntity>();
        m_flashlight.initialize();
        m_flashlight.setFlashlightTv(this);
        m_flashlight.applyFlashlightForPreview(p_flashlightData, p_level, m_playerAnimator);

        m_levelLabel.text = string.Format("LV {0}", p_level);

        setPlayerEnabled(true);
    }

    /// <summary>
    /// Switches the preview player and its flashlight off while popups cover the TV, and back on.
    /// </summary>
    public void setPlayerEnabled(bool p_enabled)
    {
        m_playerEnabled = p_enabled;
        m_playerAnimator.gameObject.SetActive(p_enabled);

        if (m_flashlight)
        {
            m_flashlight.gameObject.SetActive(p_enabled);
        }
    }

    private void Update()
    {
        if (m_playerEnabled && m_flashlight)
        {
            m_flashlight.updateFlashlightTv(Time.deltaTime);
        }
    }

    private void clearFlashlight()
    {
        if (m_flashlight)
        {
            m_flashlight.destroy();
        }
        m_flashlight = null;
    }
}
