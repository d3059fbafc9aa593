/*
 * Keeps time frozen until a key or click not over UI, then hides itself and shows the play group.
 */
using UnityEngine;
using UnityEngine.UI;

public class Starter : MonoBehaviour
{
    public GameObject playGroup;
    void Start()
    {
        Time.timeScale = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (!Inputs.isPointerOverUI() && Input.anyKeyDown)
        {
            gameObject.SetActive(false);
            playGroup.SetActive(true);
        }
    }
}
