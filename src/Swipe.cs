/*
 * Turns arrow keys or a left-button drag into four direction queries used by Player. Update
 * records where a press starts and drops the swipe on release. Each direction method returns true
 * on its arrow key this frame, or when the pointer has moved more than 20 pixels from the start
 * along its axis and farther than along the other axis. A detected swipe clears the start, so one
 * drag yields one direction until the next press.
 */
using UnityEngine;

public class Swipe : MonoBehaviour {
  /// <summary>
  /// Screen pixels, since positions come from Input.mousePosition.
  /// </summary>
  float minSwipeDistance = 20.0f;
  bool swipeStart = false;
  Vector3 swipeStartPos = Vector3.zero;
  void Update() {
    if (Inputs.isInputAvable()) {
      // Presses and releases are tracked only while input is available.
      if (!this.swipeStart && Inputs.pointerDown()) {
        this.swipeStart = true;
        this.swipeStartPos = Inputs.pointerPosition;
      }
      if (this.swipeStart && Inputs.pointerUp()) {
        this.swipeStart = false;
      }
    }
  }

  public bool left() {
    if (Inputs.isInputAvable()) {
      // The arrow key is read from Input directly, but the outer check still blocks it when not
      // playing or when over UI.
      if (UnityEngine.Input.GetKeyDown(KeyCode.LeftArrow)) {
        return true;
      }

      if (this.swipeStart) {
        float horizontalMove = Inputs.pointerPosition.x - this.swipeStartPos.x;
        // Example: start (100,100), pointer (70,110): the horizontal move of -30 passes -20 and
        // beats the vertical 10, so left fires.
        if (horizontalMove < -minSwipeDistance && Mathf.Abs(horizontalMove) > Mathf.Abs(Inputs.pointerPosition.y - this.swipeStartPos.y)) {
          this.swipeStart = false;
          return true;
        }
      }
    }
    return false;
  }

  public bool right() {
    if (Inputs.isInputAvable()) {
      if (UnityEngine.Input.GetKeyDown(KeyCode.RightArrow)) {
        return true;
      }

      if (this.swipeStart) {
        float horizontalMove = Inputs.pointerPosition.x - this.swipeStartPos.x;
        // Mirror of left: the move must exceed +20 and beat the vertical distance.
        if (horizontalMove > minSwipeDistance && Mathf.Abs(horizontalMove) > Mathf.Abs(Inputs.pointerPosition.y - this.swipeStartPos.y)) {
          this.swipeStart = false;
          return true;
        }
      }
    }
    return false;
  }

  public bool down() {
    if (Inputs.isInputAvable()) {
      if (UnityEngine.Input.GetKeyDown(KeyCode.DownArrow)) {
        return true;
      }

      if (this.swipeStart) {
        float verticalMove = Inputs.pointerPosition.y - this.swipeStartPos.y;
        // Screen y grows upward, so a negative vertical move is a downward swipe.
        if (verticalMove < -minSwipeDistance && Mathf.Abs(verticalMove) > Mathf.Abs(Inputs.pointerPosition.x - this.swipeStartPos.x)) {
          this.swipeStart = false;
          return true;
        }
      }
    }
    return false;
  }

  public bool up() {
    if (Inputs.isInputAvable()) {
      if (UnityEngine.Input.GetKeyDown(KeyCode.UpArrow)) {
        return true;
      }

      if (this.swipeStart) {
        float verticalMove = Inputs.pointerPosition.y - this.swipeStartPos.y;
        // Example: start (100,100), pointer (105,130): the vertical move of 30 passes 20 and beats
        // the horizontal 5, so up fires.
        if (verticalMove > minSwipeDistance && Mathf.Abs(verticalMove) > Mathf.Abs(Inputs.pointerPosition.x - this.swipeStartPos.x)) {
          this.swipeStart = false;
          return true;
        }
      }
    }
    return false;
  }
}   
