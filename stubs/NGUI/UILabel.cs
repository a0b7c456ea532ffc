// Stand-in for the NGUI UI kit's label: a component holding the text it shows.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text { get; set; }
}
