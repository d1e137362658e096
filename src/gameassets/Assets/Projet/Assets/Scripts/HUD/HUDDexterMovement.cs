/*
 * Turns a touch on the left part of the screen into a virtual thumbstick. AUpdate runs each frame:
 * it clears the shared InputManager axes, then either claims a new touch as the stick origin or
 * follows the claimed finger, writing its direction into the axes and setting shiftPressed on a
 * long drag. AOnGUI draws a knob under the finger from that same state while the camera behaviour
 * allows movement. DisableMovement drops the stick and zeroes the input flags.
 */
using UnityEngine;

public class HUDDexterMovement : MonoBehaviour
{
  AImage.FromAtlas _textureRun;
  AImage.FromAtlas _textureTouchPosition;

  Rect _rectBackSlider;
  Rect _rectFrontSlider;
  Rect _rectRun;

  Vector2 _touchMoveCenter;

  bool _isMoving = false;
  Vector2 _currentTouchPosition;
  int _touchID;
  float _stickMagnitude;

  public void AInitialize()
  {
    Texture2D textureAtlas = ADataManager.GetTexture("Atlas/PersistentScenes_01");
    this._textureTouchPosition = ADataManager.GetAImageFromAtlas(textureAtlas, "btn_dpad");
  }

  public void AOnGUI()
  {
    this.DrawSliderOnHUD();
  }

  private void DrawSliderOnHUD()
  {
    CameraDexterBehaviour dexterBehaviour = ACameraManager<CameraBehaviours>.Instance.GetBehaviour(CameraBehaviours.Dexter) as CameraDexterBehaviour;
    
    if (dexterBehaviour.canMove == true)
    {
      if (this._isMoving)
      {
        Vector2 touchPercentCenter = this._currentTouchPosition - this._touchMoveCenter;
        // Caps the knob's offset at 100 GUI units from the origin and keeps its direction. For
        // example, origin (100,500) and finger (250,500) give an offset of 150, so the knob is
        // drawn centred at (200,500).
        touchPercentCenter = touchPercentCenter.normalized * Mathf.Min(touchPercentCenter.magnitude, 100.0f);
        touchPercentCenter = this._touchMoveCenter + touchPercentCenter;
        AGUI.DrawTexture(new Rect(touchPercentCenter.x - this._textureTouchPosition.width * 0.5f,
                                  touchPercentCenter.y - this._textureTouchPosition.height * 0.5f,
                                  this._textureTouchPosition.width, 
                                  this._textureTouchPosition.height), this._textureTouchPosition);
      }
    }
  }

  public void AUpdate()
  {
    // The inputs are cleared every frame, so they stay zero unless a tracked finger writes them
    // below. The frame that claims a new touch also leaves them at zero.
    InputManager.Instance.verticalAxis = 0.0f;
    InputManager.Instance.horizontalAxis = 0.0f;
    InputManager.Instance.actionKey1Pressed = false;
    if (this._isMoving)
    {
      Touch touch = new Touch();
      bool touchUsed = false;
      foreach (Touch t in Input.touches)
      {
        // Matching by fingerId keeps following the same finger while other touches come and go.
        if (t.fingerId == _touchID)
        {
          touch = t;
          touchUsed = true;
          break;
        }
      } 

      if (touchUsed == true)
      {
        Vector2 guiPosition = AScreen.SetUpVector2ForGUI(touch.position);
        this._currentTouchPosition = guiPosition;
        // Only the direction is used: a drag of any length gives a unit-length axis pair, and a
        // finger exactly on the origin gives zero.
        Vector3 dir = (guiPosition - this._touchMoveCenter).normalized;

        // Y is negated because GUI y grows downward, so dragging up gives a positive vertical
        // axis.
        InputManager.Instance.verticalAxis = -dir.y ;
        InputManager.Instance.horizontalAxis = +dir.x;

        this._stickMagnitude = (this._currentTouchPosition - this._touchMoveCenter).magnitude;
        // A drag longer than 60 units turns shiftPressed on unless cntrlPressed is held. For
        // example, an 80-unit drag with cntrlPressed false sets it true.
        if (this._stickMagnitude > 60.0f)
        {
          if (InputManager.Instance.cntrlPressed == false)
          {
            InputManager.Instance.shiftPressed = true;
          }
          else
          {
            InputManager.Instance.shiftPressed = false;
          }
        }
        else
        {
          InputManager.Instance.shiftPressed = false;
        }
      }
      else
      {
        // The claimed finger is gone, so the stick is released and the next frame searches for a
        // new touch.
        this._isMoving = false;
        this._touchID = -1;
        InputManager.Instance.shiftPressed = false;
      }
    }
    else
    {
      foreach (Touch t in Input.touches)
      {
        Vector2 guiPosition = t.position;
        AScreen.SetUpVector2ForGUI(ref guiPosition);
        // Only a touch in the left 40% of the width and below the top 20% of the height starts the
        // stick, and the first such touch wins.
        if (guiPosition.x < AScreen.width * 0.4f && guiPosition.y > AScreen.height * 0.2f)
        {
          this._isMoving = true;
          this._touchMoveCenter = guiPosition;
          this._touchID = t.fingerId;
          break;
        }
      }
    } 
  }

  public void DisableMovement()
  {
    InputManager.Instance.cntrlPressed = false;
    InputManager.Instance.shiftPressed = false; 
    InputManager.Instance.verticalAxis = 0.0f;
    InputManager.Instance.horizontalAxis = 0.0f;
    this._isMoving = false; 
  }
}
