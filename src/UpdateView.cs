/*
 * Controls the update screen. InitView hides the login panel, the game-entry panel and the update
 * panel, and caches the description text, content text, progress slider and slider background. The
 * update and progress methods use those cached references, so InitView must run first. Progress
 * values are capped at 1 before they reach the slider, and showing progress also turns the slider
 * and its background back on.
 */
using UnityEngine.UI;
using UnityEngine;

public class UpdateView : MonoBehaviour
{

    public static UpdateView Instance { get; set; }

    private Text miaoshu;
    private Text neirong;
    private Slider jindu;
    private GameObject jinduback;

    private Callback m_TooltipCallBack;

    private Callback m_TooltipOKCallBack;

    private Callback m_TooltipCancelCallBack;

    private Callback<bool> m_NoticeCallBack;

    public void InitView()
    {
        // Find returns null for a missing child, so each of these paths must exist or the calls
        // that follow throw.
        Transform gameInView = transform.Find("JinRuYouXi");
        Transform loginView = transform.Find("DengLuZuJian");
        //设置游戏界面不显示
        gameInView.gameObject.SetActive(false);

        //设置登陆界面不显示
        loginView.gameObject.SetActive(false);

        miaoshu = transform.Find("gengxinneirong/miaoshu").GetComponent<Text>();
        neirong = transform.Find("gengxinneirong/daxiao").GetComponent<Text>();
        jindu = transform.Find("gengxinneirong/FillArea").GetComponent<Slider>();
        jinduback = transform.Find("gengxinneirong/Image").gameObject;

        //更新页面不显示
        transform.Find("gengxinneirong").gameObject.SetActive(false);
    }

    public void UpdateProgress(float cur, float max)
    {
        // This only turns the slider on when it is hidden; hiding it is left to SetProgressState.
        if (!jindu.gameObject.activeSelf)
        {
            jindu.gameObject.SetActive(true);
            jinduback.SetActive(true);
        }

        // For example, cur 30 and max 60 give 0.5. A max of zero with a positive cur gives
        // infinity, which the cap turns into 1.
        float value = cur / max;
        if (value > 1) { value = 1; }
        jindu.value = value;
    }
    public void UpdateContent(string content)
    {
        if (!neirong.gameObject.activeSelf)
        {
            neirong.gameObject.SetActive(true);
        }
        neirong.text = content;
    }

    //用来显示进度和内容
    public void UpdateContentAndProgress(string content, float progress)
    {
        SetProgressState(true);
        if (!neirong.gameObject.activeSelf)
        {
            neirong.gameObject.SetActive(true);
        }
        if (progress > 1) { progress = 1; }
        jindu.value = progress;
        // The percentage is appended directly to content with one decimal place, so progress 0.456
        // shows content followed by 45.6%.
        neirong.text = content + (progress * 100.0f).ToString("0.0") + "%";
    }


    //textType表示 ： 0 等于检查文件   1 等于解压文件
    public void UpdateContentAndProgressTwo(string content, float progress, int textType)
    {
        int checkFileCount = 324;
        int unpackFileCount = 2089;
        SetProgressState(true);
        if (!neirong.gameObject.activeSelf)
        {
            neirong.gameObject.SetActive(true);
        }
        if (progress > 1) { progress = 1; }
        jindu.value = progress;

        // Any textType other than 1 takes the second branch. The count shown is the fixed total
        // times progress, rounded: progress 0.25 with textType 1 shows 25.0% and 522/2089.
        if ( 1 == textType)
         {
             neirong.text = content + (progress * 100.0f).ToString("0.0") + "%, 解压文件 （" + (unpackFileCount * progress).ToString("0") + "/" + unpackFileCount + ")";
         }
         else
         {
             neirong.text = content + (progress * 100.0f).ToString("0.0") + "%, 读取文件个数 （" + (checkFileCount * progress).ToString("0") + "/" + checkFileCount + ")";
         }
    }

    public void UpdateDescribe(string content)
    {

        miaoshu.text = content;
    }


    public void UpdateGameVersionCode(string value)
    {
        transform.Find("benbenhao/Text").GetComponent<Text>().text = value;
    }
    public void UpdateResVersionCode(string value)
    {
        ProjectManager.Instance.ResVer = value;
        transform.Find("ziyuanhao/Text").GetComponent<Text>().text = value;
    }


    public void SetHealthTipActive(bool active)
    {
        Transform healthTip = transform.Find("jiankangyu");
        // The health tip is optional here; a missing child is ignored, unlike in the other
        // lookups.
        if (healthTip != null)
            healthTip.gameObject.SetActive(active);
    }

    /// <summary>
    /// Clears the account input and the resource version label, and shows the application's own
    /// version.
    /// </summary>
    public void SetDefaultUpdateView()
    {
        transform.Find("DengLuZuJian/DengLuKuang/ZhangHao/ZhangHaoInput").GetComponent<InputField>().text = string.Empty;
        transform.Find("ziyuanhao/Text").GetComponent<Text>().text = string.Empty;
        transform.Find("benbenhao/Text").GetComponent<Text>().text = Application.version;
    }

    public void SetContentState(bool state)
    {
        neirong.gameObject.SetActive(state);
    }

    public void SetProgressState(bool state)
    {
        jindu.gameObject.SetActive(state);
        jinduback.SetActive(state);
    }

    public void SetUpdateState(bool state)
    {
        transform.Find("gengxinneirong").gameObject.SetActive(state);
    }

    public void SetProgressAndContentState(bool state)
    {
        SetContentState(state);
        SetProgressState(state);
    }



    private void OnDestroy()
    {
        // Clears the static reference so that it does not point at a destroyed component.
        Instance = null;
        Debug.Log("OnDestroy UpdateView");
    }

}
