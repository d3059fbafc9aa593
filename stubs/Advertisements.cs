// A plain stand-in for the Unity engine's ads service, not the service: there is no ad network
// here. Every placement is ready, and showing one writes it on standard output and finishes at once.
using System;

namespace UnityEngine.Advertisements {
  public enum ShowResult {
    Failed,
    Skipped,
    Finished
  }

  public class ShowOptions {
    public Action<ShowResult> resultCallback { get; set; }
  }

  public static class Advertisement {
    public static bool isShowing => false;

    public static bool IsReady(string placementId) => true;

    public static void Show(string placementId, ShowOptions showOptions) {
      Console.WriteLine("ad " + placementId);
      showOptions.resultCallback(ShowResult.Finished);
    }
  }
}
