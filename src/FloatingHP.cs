/*
 * Shows a healing amount as text. The object starts hidden, and each Activate updates the text and
 * re-enables it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingHP : MonoBehaviour
{
    private Animation animationComponent;
    private Text textComponent;

    private float transitionTime;

    private void Awake()
    {
        animationComponent = GetComponent<Animation>();
        textComponent = GetComponent<Text>();
        gameObject.SetActive(false);
    }

    public void Activate(int amount)
    {
        // Deactivating first makes the activation below a real enable, even when the object is
        // already visible.
        gameObject.SetActive(false);
        textComponent.text = amount.ToString();
        gameObject.SetActive(true);
    }
}
