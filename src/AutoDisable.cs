using UnityEngine;

public class AutoDisable : MonoBehaviour
{
    private void OnEnable()
    {
        // Invoked by method name, so renaming DisableObj silently stops the hide.
        Invoke("DisableObj", 5.0f);
    }

    void DisableObj()
    {
        this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
