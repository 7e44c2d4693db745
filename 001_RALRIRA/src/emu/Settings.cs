using System;

namespace emu
{
  /// <summary>
  /// Saved in settings.set: the name of the device last selected. The static fields hold this
  /// run's state and are not saved.
  /// </summary>
  [Serializable]
  public class Settings
  {
    public Settings()
    {
    }

    public static Device currentDevice = null;
    public static bool firstShow = true;
    public static int currentIndex;
    [System.Runtime.Serialization.OptionalField]
    public string previousItem;
  }
}
