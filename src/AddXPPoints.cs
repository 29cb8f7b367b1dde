/*
 * After 1.2 seconds, the pickup is magnetically pulled toward the collector; its XP is awarded
 * only when the object is destroyed.
 */
using UnityEngine;

public class AddXPPoints : MonoBehaviour
{
    [SerializeField] private int XPToAdd;
    public bool moving;
    
    void Start()
    {
        Invoke("AddToPlayer", 1.2f);   
    }

    private void AddToPlayer()
    {
        moving = true;
        GetComponent<MagneticObjectOnGround>().MoveToTarget(Collector.Instance.transform);
    }
    
    private void OnDestroy()
    {
        Sounds.PlaySound(Sounds.Sound.CollectXP);
        // Granting XP here ties the reward to destruction, not to reaching the collector.
        LevelSystem.Instance.AddXP(XPToAdd);
    }
}
