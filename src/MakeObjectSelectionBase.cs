/*
 * Marks its object as the editor's selection base for clicked children.
 */
using UnityEngine;

[SelectionBase]
public class MakeObjectSelectionBase : MonoBehaviour
{
}
