/*
 * An empty component: its Start and Update methods do nothing.
 */
using UnityEngine;
public class Booster_Manager : MonoBehaviour
{
    void Start()
    {
        
    }
    void Update()
    {
        
    }
}
