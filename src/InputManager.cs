using UnityEngine;


// input does not matter.
// xbox controller mapped to this input for simple use
[System.Serializable]
public class PlayerInput
{
    public Button jump;
    /// <summary>
    /// Only y has a default axis. x and jump keep their enum defaults.
    /// </summary>
    public Axis2D movement = new Axis2D { y=Axis.LeftY };
    public Button light_attack = Button.X;
    public Button heavy_attack = Button.Y;
    public Button block = Button.B;
}

[System.Serializable]
public class Axis2D
{
    public Axis x;
    public Axis y;
}
