// Stands in for the game's Piece component, which marks a prefab as a buildable piece: only the
// fields that the plugin sets.
using UnityEngine;

public class Piece : MonoBehaviour
{
    public string m_name;
    public Sprite m_icon;
}
