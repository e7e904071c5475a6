using UnityEngine;

/// <summary>
/// A reward effect point: child 0 holds the gold particle effect, child 1 the diamond one.
/// </summary>
public class UICurrencyCollect : MonoBehaviour
{
    public bool isGold = true;

    public void OnClickPS()
    {
        transform.GetChild(isGold ? 0 : 1).GetComponent<ParticleSystem>().Play();
    }
}
