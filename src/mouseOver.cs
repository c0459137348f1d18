using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class mouseOver : MonoBehaviour, IPointerClickHandler
{
    public Animator bandejaPlay;
    public GameObject shopManager;
    public GameObject bigIcon;
    public TextMeshProUGUI itemName;
    public string textBoxItemName;
    public TextMeshProUGUI itemDescription;
    [TextArea]
    public string textBoxItemDescription;
    public TextMeshProUGUI itemAmount;
    public string upgradeOrAmount; //Este string se refiere en cada caso si es upgrade o amount
    public float numberLevel;
    public string textBoxItemAmount;

    public void Selected()
    {
        // Both this object and bigIcon need an Image component.
        bigIcon.GetComponent<Image>().sprite = this.GetComponent<Image>().sprite;
        bigIcon.SetActive(true);
        itemName.text = textBoxItemName ?? ""; //Con esto prevenimos que la variable venga null y que por consecuencia no se me despliegue
        itemDescription.text = textBoxItemDescription ?? ""; //El "" lo decimos si la variable esta vacía va a reemplazar los campos con un string vacío.
        // Null strings join as empty here; numberLevel 3 with upgradeOrAmount "Lv " gives "Lv 3".
        itemAmount.text = upgradeOrAmount + numberLevel.ToString() + textBoxItemAmount;
        itemName.gameObject.SetActive(true);
        itemDescription.gameObject.SetActive(true);
        itemAmount.gameObject.SetActive(true);
        // This state name must exist in the Animator.
        bandejaPlay.Play("bandejaMov3");
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Only the amount text is rebuilt on click, so a changed numberLevel shows without running
        // Selected again.
        itemAmount.text = upgradeOrAmount + numberLevel.ToString() + textBoxItemAmount;
    }
}
