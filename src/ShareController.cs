/*
 * Builds a share picture by downloading a base image chosen by room index and then painting on it.
 * It paints the soul total as font glyphs followed by a soul icon, a column of flashlight and
 * charm slots with their icons, and a column of treasure slots with their icons.
 * onApplicationStart must run first, because the download coroutine indexes the array it fills.
 * When the game controller has no game state, a fixed soul count, flashlight, charms and treasures
 * are drawn instead. All painting uses SetPixel on m_shareTexture, and applySouls calls Apply once
 * after the charm and treasure painters.
 */
using System;
using UnityEngine;
using System.Collections;
using GameDataEditor;
using System.Collections.Generic;

public class ShareController : ZennoMexController {
    public UISpriteFont m_font;

    public Texture2D m_soulIcon;

    public Texture2D m_flashlightSlot;

    public Texture2D m_treasureSlot;

    public Texture2D m_charmSlot;

	/// <summary>
	/// Set by downloadShareAndApplyImage once a download succeeds, and hidden from the inspector.
	/// </summary>
	[HideInInspector]
	public Texture2D m_shareTexture;

    /// <summary>
    /// Indexed by the share room number, so only indexes 0 to 5 are valid.
    /// </summary>
    private string[] m_shareImageUrls;

    public override void onApplicationStart() {
        m_shareImageUrls = new string[] {
            "https://i.imgur.com/ibuqtHn.png",
            "https://i.imgur.com/BKUIAhJ.png",
            "https://i.imgur.com/zTW3H6F.png",
            "https://i.imgur.com/N2nWcrk.png",
            "https://i.imgur.com/6vHrefR.png",
            "https://i.imgur.com/joQNVaV.png",
        };
    }

    /// <summary>
    /// Coroutine that polls once per frame until the request is done. An index outside the array
    /// throws before any request starts. On an error it only logs, leaving m_shareTexture as it
    /// was, and the request is disposed on both paths.
    /// </summary>
    public IEnumerator downloadShareAndApplyImage(int p_shareRoom) {
        string url = m_shareImageUrls[p_shareRoom];
        WWW www = new WWW(url);

        while(!www.isDone) {
            yield return null;
        }

        if(!String.IsNullOrEmpty(www.error)) {
            Debug.LogError(www.error);
        }
        else {
            // LoadImageIntoTexture replaces the texture's size and contents with the downloaded
            // image, so the 1×1 size only serves as a starting point.
            m_shareTexture = new Texture2D(1, 1);
            www.LoadImageIntoTexture(m_shareTexture);
            m_shareTexture.filterMode = FilterMode.Point;

            if(m_gameController.gameState == null) {
                applySouls(1000);
            }
            else {
                applySouls(m_gameController.gameState.totalSoulsCollected);
            }
        }

        www.Dispose();
    }

    private void applySouls(int p_soulCount) {
        string soulsString = p_soulCount.ToString();
        Sprite numSprite = m_font.GetSprite(soulsString[0].ToString());
        // The width is estimated as the first glyph's width times (digit count + 1), with the
        // extra slot for the soul icon. For 1234 with 6-pixel glyphs this gives 30, so x = width/2
        // − 15; this assumes all digits are equally wide.
        int totalWidth = (int)numSprite.textureRect.width * (soulsString.Length + 1);

        int y = 27;
        int x = ((m_shareTexture.width / 2) - (totalWidth / 2));
        Color pixel = Color.white;

        int plotY = y;
        int plotX = x;
        // Digits are drawn left to right. plotX advances once per glyph column, including
        // transparent ones, so glyphs sit side by side at their atlas widths, and skipped
        // transparent pixels let the background show through.
        for(int n = 0 ; n < soulsString.Length; n++) {
            Sprite sprite = m_font.GetSprite(soulsString[n].ToString());
            for(int i = (int) sprite.textureRect.x ; i < (int)sprite.textureRect.x + sprite.textureRect.width; i++) {
                for(int j = (int)sprite.textureRect.y ; j < (int) sprite.textureRect.y + sprite.textureRect.height ; j++) {
                    pixel = sprite.texture.GetPixel(i, j);
                    if(pixel.a <= 0.0f) {
                        continue;
                    }

                    // The row is counted from the glyph's own bottom, not from its place in the
                    // atlas.
                    plotY = y + (j - (int)sprite.textureRect.y);
                    m_shareTexture.SetPixel(plotX, plotY, pixel);
                }
                plotX++;
            }
        }

        // The icon starts at the plotX left after the last digit and shares the digits' bottom row
        // y.
        for(int i = 0 ; i < m_soulIcon.width; i++) {
            for(int j = 0 ; j < m_soulIcon.height ; j++) {
                pixel = m_soulIcon.GetPixel(i, j);
                if(pixel.a <= 0.0f) {
                    continue;
                }

                plotY = y + j;
                m_shareTexture.SetPixel(plotX, plotY, pixel);
            }
            plotX++;
        }

        // Both painters run before Apply so that one upload carries every change.
        applyCharmDetails();
        applyTreasureDetails();

        m_shareTexture.Apply();
    }

    private void applyTreasureDetails() {
        int x = 252;
        int y = 182;
        int ySpacer = 4;
        int maxSlots = 5;
        int slotHeight = 22;
        Color pixel = Color.white;

        int plottingX = x;
        int plottingY = y;

        List<string> equipedTreasures = null;
        if(m_gameController.gameState != null) {
            equipedTreasures = m_gameController.gameState.equipedTreasures;
        }
        else {
            equipedTreasures = new List<string>();
            equipedTreasures.Add("UndeadCurse");
            equipedTreasures.Add("HolyCurse");
            equipedTreasures.Add("DevilsBargain");
            equipedTreasures.Add("SoulTaffy");
        }

        for(int n = 0 ; n < maxSlots ; n++) {
            for(int i = 0 ; i < m_treasureSlot.width ; i++) {
                for(int j = 0 ; j < m_treasureSlot.height ; j++) {
                    pixel = m_treasureSlot.GetPixel(i, j);
                    if(pixel.a <= 0.0f) {
                        continue;
                    }
                    plottingX = x + i;
                    // Each slot sits slotHeight + ySpacer = 26 pixels below the one before, so
                    // with y = 182 the five slots start at rows 182, 156, 130, 104 and 78.
                    plottingY = y + j - ((slotHeight + ySpacer) * n);
                    m_shareTexture.SetPixel(plottingX, plottingY, pixel);
                }
            }
        }

        for(int i = 0; i < equipedTreasures.Count; i++) {
            GDETreasureData treasureData = new GDETreasureData(equipedTreasures[i]);
            Sprite treasureIconSprite = treasureData.icon.ToSprite();

            for(int j = 0; j < treasureIconSprite.texture.width; j++) {
                for(int k = 0; k < treasureIconSprite.texture.height; k++) {
                    pixel = treasureIconSprite.texture.GetPixel(j, k);
                    if(pixel.a <= 0.0f) {
                        continue;
                    }
                    plottingX = x + j;
                    // Treasure i uses the same offset as slot i, which puts each icon over its
                    // slot.
                    plottingY = y + k - ((slotHeight + ySpacer) * i);
                    m_shareTexture.SetPixel(plottingX, plottingY, pixel);
                }
            }
        }
    }

    private void applyCharmDetails() {
        int x = 22;
        int y = 182;
        int ySpacer = 4;
        int maxSlots = 5;
        int slotHeight = 22;
        Color pixel = Color.white;

        int plottingX = x;
        int plottingY = y;

        List<string> equipedCharms = null;
        if(m_gameController.gameState != null) {
            // Charms are taken from the player's saved state for the equipped flashlight rather
            // than from the game state.
            FlashlightState flashlightState = m_dataController.playerData.getFlashlightState(m_gameController.gameState.equipedFlashlight);
            equipedCharms = flashlightState.charms;
        }
        else {
            equipedCharms = new List<string>();
            equipedCharms.Add("beautyCharm");
            equipedCharms.Add("rallyCharm");
            equipedCharms.Add("gustoCharm");
        }

        for(int n = 0 ; n < maxSlots ; n++) {
            for(int i = 0 ; i < m_charmSlot.width ; i++) {
                for(int j = 0 ; j < m_charmSlot.height ; j++) {
                    // Slot 0 uses the flashlight slot art and the other four use the charm slot
                    // art. Both are read within m_charmSlot's width and height.
                    if(n == 0) {
                        pixel = m_flashlightSlot.GetPixel(i, j);
                    }
                    else {
                        pixel = m_charmSlot.GetPixel(i, j);
                    }
                    if(pixel.a <= 0.0f) {
                        continue;
                    }
                    plottingX = x + i;
                    plottingY = y + j - ((slotHeight + ySpacer) * n);
                    m_shareTexture.SetPixel(plottingX, plottingY, pixel);
                }
            }
        }

        // Index −1 draws the flashlight icon in slot 0, so charm i lands in slot i + 1. Charm
        // index 2 is therefore drawn from row 182 − 78 = 104.
        for(int i = -1; i < equipedCharms.Count; i++) {
            Sprite charmIconSprite = null;
            if(i == -1) {
                string equipedFlashlight = m_gameController.gameState == null ? "VirusflyLantern" : m_gameController.gameState.equipedFlashlight;
                GDEFlashlightData flashlightData = new GDEFlashlightData(equipedFlashlight);
                // The flashlight icon is looked up as the flashlight's spritePath with "-icon"
                // appended.
                charmIconSprite = String.Format("{0}-icon", flashlightData.spritePath).ToSprite();
            }
            else {
                GDECharmData charmData = new GDECharmData(equipedCharms[i]);
                charmIconSprite = charmData.icon.ToSprite();
            }

            for(int j = 0; j < charmIconSprite.texture.width; j++) {
                for(int k = 0; k < charmIconSprite.texture.height; k++) {
                    pixel = charmIconSprite.texture.GetPixel(j, k);
                    if(pixel.a <= 0.0f) {
                        continue;
                    }
                    // Icons here are drawn one pixel left of x, whereas treasure icons use x
                    // itself.
                    plottingX = x + j - 1;
                    plottingY = y + k - ((slotHeight + ySpacer) * (i + 1));
                    m_shareTexture.SetPixel(plottingX, plottingY, pixel);
                }
            }
        }
    }
}
