/*
 * Two plain data holders. DropInfo carries coin and butter amounts plus the grid cell they drop
 * from. PopText carries a screen position, text, color and fade-out time for a floating label.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class DropInfo
{
    public float _coin;
    public float _butter;
    public int _gridX;
    public int _gridY;

    public DropInfo( float coin, float butter, int gridX, int gridY )
    {
        _coin = coin;
        _butter = butter;
        _gridX = gridX;
        _gridY = gridY;
    }
}

public class PopText
{
    public Vector3 _screenPos;
    public string _text;
    public Color _color;
    public float _fadeOutTime;

    public PopText(Vector3 screenPos, string text, Color color, float fadeOutTime)
    {
        _screenPos = screenPos;
        _text = text;
        _color = color;
        _fadeOutTime = fadeOutTime;
    }
}
