/*
 * Maps joystick, button and axis enums to Unity input name strings and queries Unity's Input with
 * them. Each enum's ordinal indexes its matching string array, so enum order and array order must
 * stay in step; a joystick and a button combine into names like "joystick 2 button 3".
 */
using UnityEngine;

// global controller bindings
public enum Joystick {
  One,
  Two,
  Three,
  Four
}

public enum Button {
  A,
  B,
  X,
  Y,
  L,
  R,
  Back,
  Home,
  Left_Stick,
  Right_Stick
}

public enum Axis {
  LeftX,
  LeftY,
  Triggers,
  RightX,
  RightY,
  DPadX,
  DPadY
}

public class InputManager {

  private static string[] joystick_map = { "joystick 1 ", "joystick 2 ", "joystick 3 ", "joystick 4 " };
  private static string[] button_map = { "button 0", "button 1", "button 2", "button 3", "button 4",
    "button 5", "button 6", "button 7", "button 8", "button 9" };
  private static string[] axis_map = {"left x", "left y", "triggers", "right x", "right y", "dpad x", "dpad y"};

  public static bool GetKeyDown( Joystick js, Button btn ) {
    string button_key = joystick_map[(int)js] + button_map[(int)btn];
    return Input.GetKeyDown( button_key );
  }

  public static bool GetKeyHeld( Joystick js, Button btn ) {
    string button_key = joystick_map[(int)js] + button_map[(int)btn];
    return Input.GetKey( button_key );
  }
  
  /// <summary>
  /// Joystick Two with Axis.RightX reads the axis named "joystick 2 right x", which has to be
  /// defined under that exact name in the project's input settings.
  /// </summary>
  public static float GetAxis( Joystick js, Axis ax ) {
    string axis_key = joystick_map[(int)js] + axis_map[(int)ax];
    return Input.GetAxis( axis_key );
  }

  public static Vector2 GetAxis2D( Joystick js, Axis2D ax ) {
    Vector2 temp = new Vector2();
    temp.x = GetAxis( js, ax.x ); temp.y = GetAxis( js, ax.y );
    return temp;
  }
  
  /// <summary>
  /// Scales both components by one factor; a reading of (0.5, -1) with mod 2 gives (1, -2).
  /// </summary>
  public static Vector2 GetAxis2D( Joystick js, Axis2D ax, float mod ) {
    Vector2 temp = GetAxis2D( js, ax );
    temp.x *= mod; temp.y *= mod;
    return temp;
  }
  
  public static Vector2 GetAxis2D( Joystick js, Axis2D ax, Vector2 mod ) {
    Vector2 temp = GetAxis2D( js, ax );
    temp.x *= mod.x; temp.y *= mod.y;
    return temp;
  }
}
