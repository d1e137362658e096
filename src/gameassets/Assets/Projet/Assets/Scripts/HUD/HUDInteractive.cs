/*
 * Shows a single interact button for the object most recently passed to EnableInteractive, and
 * hands that object to OnClick when the button is pressed. It also draws the GUI of every cop
 * registered with it. Each enable replaces the current object. A disable clears the button only
 * when it names that same object, so a disable from some other object leaves the button in place.
 * Nothing is drawn until the first enable has built the button style.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// This class handles the interactive object button and the cops on scene.
/// </summary>
public class HUDInteractive : ABehaviour<HudBehaviour>
{
  #region Atributes

  InteractiveObject _currentInteractiveObject = null;
  AStyle _styleTextureInteractive;
  public Action<InteractiveObject> OnClick;
  public Action<InteractiveObject> OnDisableInteractive;

  List<NPCCop> _copOnSceneList = new List<NPCCop>();

  #endregion


  #region Life Cycle

  public override void AOnGUI ()
  {
    base.AOnGUI ();

    this.DrawInteractive();

    foreach (NPCCop cop in this._copOnSceneList)
    {
      cop.AOnGUI();
    }
  }
  #endregion

  #region Draw methods

  private void DrawInteractive()
  {
    // Anchored 30 pixels from the right edge and 160 from the bottom, for example x = 1280 - (128
    // + 30) = 1122 for a 128-pixel texture.
    if (this._currentInteractiveObject != null
        && this._styleTextureInteractive != null
        && AGUI.Button(new Rect(
          AScreen.width - (this._styleTextureInteractive.textureNormal.width + 30),
          AScreen.height - (this._styleTextureInteractive.textureNormal.height + 160),
          this._styleTextureInteractive.textureNormal.width,
          this._styleTextureInteractive.textureNormal.height), this._styleTextureInteractive, 20))
    {
      if (this.OnClick != null)
      {
        this.OnClick(this._currentInteractiveObject);
      }
    }
  }

  #endregion

  #region Events

  public void EnableInteractive(InteractiveObject interactiveObject)
  {
    this._currentInteractiveObject = interactiveObject;
    // The style is rebuilt from the atlas on every call, including when the same object is enabled
    // again.
    Texture2D textureAtlas = ADataManager.GetTexture("Atlas/PersistentScenes_01");
    this._styleTextureInteractive = new AStyle();
    this._styleTextureInteractive.textureNormal = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_interact");
    this._styleTextureInteractive.textureDown = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_interact_selected");
  }

  public void DisableInteractive(InteractiveObject interactiveObject)
  {
    if (this._currentInteractiveObject == interactiveObject)
    {
      // The callback receives the object before the field is cleared.
      this.OnDisableInteractive(this._currentInteractiveObject);
      this._currentInteractiveObject = null;
    }
  }

  public void RegisterCop(NPCCop cop)
  {
    // Each cop is kept in the list only once, so it is not drawn twice per frame.
    if (!this._copOnSceneList.Contains(cop))
    {
      this._copOnSceneList.Add(cop);
    }
  }
  #endregion
}
