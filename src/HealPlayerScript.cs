/*
 * Heals the cached player by healValue when this object is destroyed; the null check skips healing
 * when no player was cached.
 */
using UnityEngine;

public class HealPlayerScript : MonoBehaviour
{
    private HealtController player;

    [SerializeField] private float healValue;

    private void Start()
    {
        player = PlayerMovement.Instance.GetComponent<HealtController>();
    }

    private void OnDestroy()
    {
        if (player != null) player.AddHeal(healValue);
    }
}
