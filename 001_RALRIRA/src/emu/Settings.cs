using System;

namespace emu
{
  /// <summary>
  /// Static fields are not serialized, so only instance state of this class would travel with it.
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
    public static string previousItem;
  }
}
