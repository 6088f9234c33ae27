using System;
using UnityEngine;

/// <summary>
/// The game's button over NGUI.
/// </summary>
public class UIButtonAdv : MonoBehaviour
{
    public UIWidget Background;

    public event Action Clicked;

    /// <summary>
    /// A disabled button takes no click.
    /// </summary>
    public bool Enabled { get; set; }

    /// <summary>
    /// NGUI sends this message when the button is clicked.
    /// </summary>
    private void OnClick()
    {
        if (Enabled && Clicked != null)
        {
            Clicked();
        }
    }
}
