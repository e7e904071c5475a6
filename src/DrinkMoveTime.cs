/*
 * Runs a timed gold bonus. After maxTime seconds a bottle appears at its local origin showing a
 * reward that DrinkGold works out, stays for mDisplayTime seconds, then hides and the wait starts
 * again. OnClickDrinkGold adds that reward to the gold string in DefaultData and also restarts the
 * wait.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrinkMoveTime : MonoBehaviour
{
    public GameObject dBottle;
    public float currentTime;
    public float cDisplayTime;
    public float maxTime = 300f;
    public float mDisplayTime = 30f;
    public bool isDrinkMove;
    public bool isDrinkMoveTime;

    private RectTransform dRectTrans;
    public Text drinkText;

    private long itemTime = 4110;
    private long o_Gold;
    private double goldSpeed;
    private long currentGetGold;
    private long goldTime;
    private long itemGold;
    private void Start()
    {
        dBottle = GameObject.Find("DrinkBottle");
        dRectTrans = dBottle.GetComponent<RectTransform>();
        drinkText = GameObject.Find("DrinkBottleText").GetComponent<Text>();
        dBottle.SetActive(false);
    }
    private void Update()
    {
        // While the bottle is shown, Update returns early until mDisplayTime has passed since
        // cDisplayTime, the last frame before the bottle appeared.
        if (isDrinkMoveTime)
        {
            if (Time.time - cDisplayTime < mDisplayTime)
            {
                return;
            }
            currentTime = Time.time;
            isDrinkMoveTime = false;
            dBottle.SetActive(false);
        }
        // currentTime is reset when the display ends or when the bottle is clicked, so the next
        // appearance comes maxTime seconds after either.
        if (Time.time - currentTime > maxTime)
        {
            dBottle.SetActive(true);
            isDrinkMove = true;
            DrinkGold();
            
            dRectTrans.localPosition = Vector3.zero;
            isDrinkMoveTime = true;
            return;
        }
        cDisplayTime = Time.time;
    }

    public void OnClickDrinkGold()
    {

        currentTime = Time.time;
        isDrinkMove = false;
        isDrinkMoveTime = false;
        dBottle.SetActive(false);
        // Adds the amount that DrinkGold worked out when the bottle appeared to the gold as it is now.
        itemGold = System.Convert.ToInt64(DefaultData.Instance.disGold) + o_Gold;
        DefaultData.Instance.disGold = itemGold.ToString();
        
        DefaultData.Instance.btnClick.Gold.text = DefaultData.Instance.TextDisplay(DefaultData.Instance.disGold);

    }
    public void DrinkGold()
    {
        itemGold = System.Convert.ToInt64(DefaultData.Instance.disGold);
        goldSpeed = DefaultData.Instance.btnClick.getGoldTime;
        currentGetGold = DefaultData.Instance.btnClick.priceGetGold;
        // Update sets isDrinkMove just before calling this, and it is cleared here, so the reward
        // is worked out once for each appearance.
        if (isDrinkMove)
        {
            // Convert.ToInt64 rounds getGoldTime to the nearest whole number, and the long
            // division drops any remainder. Example: priceGetGold 200 and getGoldTime 4 give
            // goldTime 50, and the reward is 4110 × 50 = 205500.
            goldTime = currentGetGold / System.Convert.ToInt64(goldSpeed);
            o_Gold = itemTime * goldTime;
            isDrinkMove = false;
        }
        
        drinkText.text = DefaultData.Instance.TextDisplay(o_Gold.ToString());
    }
}
