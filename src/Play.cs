/*
 * Sets time scale back to 1 on start, clearing any earlier freeze to zero.
 */
using UnityEngine;

public class Play : MonoBehaviour
{
    void Start()
    {
        Time.timeScale = 1;
    }
}
