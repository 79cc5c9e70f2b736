/*
 * After the base applies the flashlight by data key, starts an empty list of Entity orbs; only the
 * data-lookup overload does this, not the two-argument one.
 */
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;

public class OrbitFlashlightEntity : FlashlightEntity
{
  protected List<Entity> m_orbs;
  protected Transform m_orbPrefab;

  public override void applyFlashlight (GDEFlashlightData p_flashlightData)
  {
    base.applyFlashlight (p_flashlightData);

    m_orbs = new List<Entity> ();
  }

  void applyForLevel1 ()
  {
  }

  void applyForLevel2 ()
  {
  }

  void applyForLevel3 ()
  {
  }
}
