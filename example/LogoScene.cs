using UnityEngine;
using UnityEngine.UI;

// LogoScene: the game's first scene. LogoSceneGM signs in (guest unless the stand-in's setting says
// otherwise), writes the result into the login text and opens TitleScene; SceneTransition fades in.
// No buttons.
public static class LogoScene
{
    public static void Build()
    {
        Transform canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        GameObject Ui(string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(canvas);
            return go;
        }

        Ui("Logo").AddComponent<Image>();
        var loginText = Ui("Login Text").AddComponent<Text>();
        loginText.text = "";

        new GameObject("LogoSceneGM").AddComponent<LogoSceneGM>().loginText = loginText;

        var transition = new GameObject("SceneTransition").AddComponent<SceneTransition>();
        transition.fadeIn = Ui("Fade In").AddComponent<Image>().gameObject;
        transition.fadeOut = Ui("Fade Out").AddComponent<Image>().gameObject;
        transition.waitingTime = 1f;
    }
}
