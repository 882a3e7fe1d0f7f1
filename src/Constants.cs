/// <summary>
/// Shared level number, which Host.Play sets before loading the Level scene.
/// </summary>
public static class Constants {
    public static int currentLevel = 0;
}
