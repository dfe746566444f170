// Not a Unity type: the engine stand-in's hook to reset every static of the other stand-ins
// (PlayerPrefs, Input, tweens, GUI labels, sign-in, Social, Application, AudioListener).
namespace UnityEngine
{
    internal static class StandInState
    {
        internal static void Reset()
        {
            PlayerPrefs.DeleteAll();
            Input.Reset();
            DG.Tweening.DOTween.Reset();
            GUI.BeginFrame();
            GooglePlayGames.PlayGamesPlatform.ResetStandIn();
            Social.Active = null;
            Application.Reset();
            Engine.QuitRequested = false;
            AudioListener.pause = false;
        }
    }
}
