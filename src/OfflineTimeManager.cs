using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Works out the gold earned while the game was closed, from the time saved when it last quit.
/// </summary>
public class OfflineTimeManager : MonoBehaviour
{
    public static OfflineTimeManager Instance;

    /// <summary>
    /// 离线秒数
    /// </summary>
    public double time;
    public Text t_ORGetGold;

    private void Awake()
    {
        Instance = this;
        if (PlayerPrefs.HasKey("QuitTime"))
        {
            long quitTicks = System.Convert.ToInt64(PlayerPrefs.GetString("QuitTime"));
            time = (System.DateTime.Now - new System.DateTime(quitTicks)).TotalSeconds;
        }
    }

    private void OnApplicationQuit()
    {
        PlayerPrefs.SetString("QuitTime", System.DateTime.Now.Ticks.ToString());
    }

    /// <summary>
    /// The seconds away, capped at the manager's time, times the gold per second. MPromptTime is
    /// counted as the hours and minutes that DefaultData.GetManagerData shows for it.
    /// </summary>
    public long ORGetGold()
    {
        int promptTime = PlayerPrefs.GetInt("MPromptTime");
        double maxTime = promptTime / (60 * 60) * 3600 + (promptTime % (60 * 60)) / 60 * 60;
        double seconds = System.Math.Min(time, maxTime);

        ButtonClick btnClick = DefaultData.Instance.btnClick;
        long goldTime = btnClick.priceGetGold / System.Convert.ToInt64(btnClick.getGoldTime);
        long gold = (long)(seconds * goldTime);

        if (t_ORGetGold)
        {
            t_ORGetGold.text = DefaultData.Instance.TextDisplay(gold.ToString());
        }
        return gold;
    }
}
