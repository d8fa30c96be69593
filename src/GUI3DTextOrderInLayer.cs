using UnityEngine;

/// <summary>
/// Gives its renderer the sorting order orderInLayer, so 3D text can draw above sprites.
/// </summary>
public class GUI3DTextOrderInLayer : MonoBehaviour
{
    public int orderInLayer;

    void Start()
    {
        renderer.sortingOrder = orderInLayer;
    }
}
