/*
 * Shared singleton that moves, shakes and fades UI objects with DOTween, then toggles their active
 * state or destroys them when a tween completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UITweenManager : MonoBehaviour
{
    public static UITweenManager instance = null;


    [Header("[Positions]")]
    public Transform top;
    public Transform center;
    public Transform topCenter;
    public Transform bottomCenter;

    bool btnClicked;

    private void Awake()
    {
        // The first instance becomes the shared one, and any later copy destroys its own
        // GameObject.
        if (instance == null)
        {
            instance = this;
        }

        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void DropDown(GameObject UItoDrop)
    {
        if (UItoDrop == null)
        {
            return;
        }

        UItoDrop.SetActive(true);
        Transform UItoDropTransform = UItoDrop.GetComponent<Transform>();

        // Passing true snaps the tween to whole-number positions; the object is activated before
        // it moves so the drop is visible.
        UItoDropTransform.DOMove(center.position, 0.5f, true).OnComplete(() => SetActive(UItoDrop, true)); // 원래 ui 위치로 내려옴
    }

    public void PushUp(GameObject UItoLift)
    {
        if (UItoLift == null)
        {
            return;
        }

        Transform UItoLiftTransform = UItoLift.GetComponent<Transform>();
        // The object stays active during the 0.3 second rise and is deactivated only when the
        // tween completes.
        UItoLiftTransform.DOMove(top.position, 0.3f, true).OnComplete(() => SetActive(UItoLift, false)); // ui가 위로 올라감
    }

    public void MoveTopCenterUI(GameObject ui)
    {
        Transform uiTransform = ui.GetComponent<Transform>();

        uiTransform.DOMove(topCenter.position, 0.6f, true);
    }


    public void MoveBottomCenterUI(GameObject ui)
    {
        Transform uiTransform = ui.GetComponent<Transform>();

        uiTransform.DOMove(bottomCenter.position, 0.8f, true);
    }

    void SetActive(GameObject UItoChange, bool active)
    {
        if (active)
        {
            UItoChange.SetActive(true);
        }

        else
        {
            UItoChange.SetActive(false);
        }
    }

    public void UIImageFadeOutOverTime(GameObject uI, float time)
    {
        Image imageToSetToFadeOut = uI.GetComponent<Image>();

        // Fades the image alpha to 0 over the given seconds, then destroys the whole object.
        imageToSetToFadeOut.DOFade(0, time).OnComplete(() => DestroyObject(uI));
    }

    void DestroyObject(GameObject uIToDestroy)
    {
        Destroy(uIToDestroy);
    }

    public void UIPunchScale(GameObject ui)
    {
        // btnClicked blocks a new punch until InitializePosition clears it, so repeated clicks
        // cannot stack shakes and drift the start position.
        if(btnClicked == false)
        {
            btnClicked = !btnClicked;
            RectTransform rectTrans = ui.GetComponent<RectTransform>();

            Vector3 startPosition = rectTrans.position;
            Transform uiTransform = ui.GetComponent<Transform>();
            // Shakes the position by up to (2, 2, 0) with 15 vibrations over 0.4 seconds, then
            // sets it back to startPosition.
            uiTransform.DOPunchPosition(new Vector3(2, 2, 0), 0.4f, 15, 1).OnComplete(() => InitializePosition(ui, startPosition));
        }

    }

    void InitializePosition(GameObject ui, Vector3 startPosition) // 흔들리기 시작한 위치로 다시 돌아오기
    {
        ui.GetComponent<RectTransform>().position = startPosition;
        btnClicked = !btnClicked;
    }

    public void UIFadeIn(GameObject ui)
    {
        ui.SetActive(true);
        Text textOfUI = ui.GetComponent<Text>();

        // Requires a Text component on the object, and fades that text's alpha to 1 over 2
        // seconds.
        textOfUI.DOFade(1, 2f);
    }

}
