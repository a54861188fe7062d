/// <summary>
/// Clamp gives min below the range and max above it, so Clamp(5, 0, 3) is 3.
/// </summary>
public static class ExtensionMethods
{
    public static float Clamp(float value, float min, float max)
    {
        return value < min ? min : value > max ? max : value;
    }
}
