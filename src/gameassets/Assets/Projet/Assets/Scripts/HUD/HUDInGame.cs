/*
 * Runs the in-game HUD: it loads the menu and map button styles from a texture atlas and owns a
 * pause menu. It creates a map manager only when the loaded level is "Game", wiring it to the
 * CarDrive and Compass behaviours it gets from the manager. Each frame, the Escape and M keys or
 * the on-screen buttons toggle the pause menu and the map, and both are then updated and drawn.
 * While the pause menu is active, a half-transparent black overlay dims the screen behind it.
 */
using UnityEngine;

public class HUDInGame : ABehaviour<HudBehaviour>
{
  public InGameOptions options;


  AStyle _optionsBtnStyle;
  AStyle _mapBtnStyle;

  InGamePauseMenu _hudPause;

  HUDMapManager _mapManager;

  public override void AInitialize()
  {
    AImage textureAtlas = ADataManager.GetTexture("Atlas/PersistentScenes_01");
    this._optionsBtnStyle = new AStyle();
    this._optionsBtnStyle.textureNormal = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_menu");
    this._optionsBtnStyle.textureDown   = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_menu_selected");
    this._mapBtnStyle = new AStyle();
    this._mapBtnStyle.textureNormal = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_map");
    this._mapBtnStyle.textureDown   = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_map_selected");

    this._hudPause = new InGamePauseMenu();
    this._hudPause.SetOptions(this.options);
    this._hudPause.AInitialize();

    // _mapManager stays null in any other level, so every later use of it repeats this same
    // level-name check.
    if(Application.loadedLevelName == "Game")
    {
      this._mapManager = new HUDMapManager();
      this._mapManager.AInitialize(
          (HUDCarDrive)this.manager.GetBehaviour(HudBehaviour.CarDrive),
          (HUDCompass)this.manager.GetBehaviour(HudBehaviour.Compass)
      );
    }
  }

  public override void AUpdate()
  {
    if(Input.GetKeyDown(KeyCode.Escape))
      this.TogglePause();
    if(Input.GetKeyDown(KeyCode.M) && Application.loadedLevelName=="Game")
      this.TogleMap();

    this._hudPause.AUpdate();

    if(Application.loadedLevelName == "Game")
      this._mapManager.AUpdate();
  }

  public override void AOnGUI()
  {
    // The touch-style buttons are drawn on every platform except the Windows and macOS standalone
    // players, where only the keys handled in AUpdate toggle the menus.
    if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.OSXPlayer)
    {
      // Sized at 80% of the texture, with a 10-pixel margin from the top-left corner.
      if (AGUI.Button(new Rect(
        10,
        10,
        this._optionsBtnStyle.textureNormal.width * 0.8f,
        this._optionsBtnStyle.textureNormal.height * 0.8f), this._optionsBtnStyle))
      {
        this.TogglePause();
      }

      // Right-aligned: a 100-pixel-wide texture scales to 80, so on a 1280-wide screen x = 1280 -
      // 80 - 10 = 1190.
      if (Application.loadedLevelName == "Game"
            && AGUI.Button(new Rect(
          AScreen.width - this._mapBtnStyle.textureNormal.width * 0.8f - 10,
          10,
          this._mapBtnStyle.textureNormal.width * 0.8f,
          this._mapBtnStyle.textureNormal.height * 0.8f), this._mapBtnStyle))
      {
        this.TogleMap();
      }
    }

    if (this._hudPause.activated == true)
    {
      // Drawn before _hudPause.AOnGUI so the pause menu appears on top of the dimmed scene.
      GUI.color = new Color(1, 1, 1, 0.5f);
      GUI.DrawTexture(new Rect(0, 0, AScreen.width, AScreen.height), AScreen.blackDotImg);

      // Resets the tint so the menu and map drawn afterwards are not half-transparent.
      GUI.color = Color.white;
    }

    this._hudPause.AOnGUI();
    
    if(Application.loadedLevelName == "Game")
      this._mapManager.AOnGUI();
  }

  private void TogglePause()
  {
    if (this._hudPause.activated == false)
      this._hudPause.Show();
    else
      this._hudPause.Hide();
  }

  private void TogleMap()
  {
    if (this._mapManager.activated == false)
      this._mapManager.Show();
    else
      this._mapManager.Hide();
  }


}
