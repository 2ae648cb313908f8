/*
 * A waiting spot at grid cell _x,_y that can hold one MoveableItem; IsArrived is true only when
 * that occupant stands exactly on this cell.
 */
using UnityEngine;

public class WaittingArea
{
	public int _x;
	public int _y;
	public MoveableItem _people;
	public float _waittingTime;
	public int _direction;
	public float _offsetX;
	public float _offsetY;

    public bool _inUse;

	public WaittingArea(int x, int y, float waittingTime = 0)
	{
		_x = x;
		_y = y;
		_waittingTime = waittingTime;
		_people = null;
		_direction = 0;
		_offsetX = 0f;
		_offsetY = 0f;
        _inUse = false;
    }

	public bool IsArrived()
	{
		if(_people != null && _people.X == _x && _people.Y == _y)
			return true;

		return false;
	}
}
