/*
 * A NormalRoom whose door is left untouched at initialize and brought in later by spawnDoor, which
 * opens it and chains the spawn, open and idle-loop animations.
 */
using UnityEngine;

public class PhantomKingRoom : NormalRoom
{
    public GameObject m_darkOverlay;
    public GameObject m_semiDarkOverlay;

    /// <summary>
    /// Empty so the door is not initialized or disabled at initialize.
    /// </summary>
    protected override void setupDoor()
    {
    }

    public void spawnDoor()
    {
        m_door.gameObject.SetActive(true);
        m_door.initialize();
        m_door.m_light.SetActive(true);
        m_door.m_open = true;
        m_door.animator.PlayWithCallBack("spawn", OnDoorSpawn);
        m_gameController.setCurrentDoor(m_door);
    }

    void OnDoorSpawn()
    {
        m_door.animator.PlayWithCallBack("open", OnDoorOpen);
    }

    void OnDoorOpen()
    {
        m_door.animator.Play("idle-loop");
    }
}
