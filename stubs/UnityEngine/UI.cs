// Stand-in for the Unity engine's UI components: only the members that src/ calls.
namespace UnityEngine.UI;

public class Text : Component
{
    public string text;
}

public class Slider : Component
{
    public float value, maxValue;
}

public class Button : Component
{
    public bool interactable = true;
}
