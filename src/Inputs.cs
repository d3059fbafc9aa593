/*
 * Wraps Unity's legacy Input so that key and left-button queries read true only while the game is
 * playing and the pointer is not over UI. isInputAvable combines Game's play state with an
 * EventSystem check.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public static class Inputs {
  public static bool isPointerOverUI() {
    // マウスカーソルがUI上にあるか
    if (EventSystem.current.IsPointerOverGameObject()) {
      return true;
    }

    // タッチデバイスでタッチしているか
    if (Input.touchCount > 0) {
      // Touches are identified by finger id, and only the first touch is checked here.
      if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)) {
        return true;
      }
    }

    return false;
  }
  
  public static bool isInputAvable() {
    return Game.singleton.isPlaying() && !isPointerOverUI();
  }

  #region 
  public static bool keyDown(KeyCode key) {
    return Input.GetKeyDown(key) && isInputAvable();
  }

  public static bool keyUp(KeyCode key) {
    return Input.GetKeyUp(key) && isInputAvable();
  }

  public static bool keyHold(KeyCode key) {
    return Input.GetKey(key) && isInputAvable();
  }

  public static bool anyKeyDown()
  {
    return Input.anyKeyDown && isInputAvable();
  }

  public static bool anyKey()
  {
    return Input.anyKey && isInputAvable();
  }
  #endregion

  #region 
  public static Vector3 pointerPosition {
    get {
      // This position is not gated by isInputAvable, unlike the other queries.
      return Input.mousePosition;
    }
  }

  public static bool pointerDown() {
    return Input.GetMouseButtonDown((int)PointerEventData.InputButton.Left) && isInputAvable();
  }

  public static bool pointerUp() {
    return Input.GetMouseButtonUp((int)PointerEventData.InputButton.Left) && isInputAvable();
  }

  public static bool pointerHold() {
    return Input.GetMouseButton((int)PointerEventData.InputButton.Left) && isInputAvable();
  }
  #endregion
}
