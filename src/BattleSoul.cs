using UnityEngine;

/// <summary>
/// Holds no behaviour; the empty Start and Update do nothing.
/// </summary>
public class BattleSoul : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
