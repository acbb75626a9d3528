/*
 * One ring segment: an angle and one of four colors, as listed by DoorPuzzle.
 */
using UnityEngine;

class RingColor {
	public enum RColor_t {
		white = 0,
		red = 1,
		blue = 2,
		yellow = 4
	}
	public float angle;
	public RColor_t clr;
	
	public RingColor(float _angle, RColor_t _color) {
		angle = _angle;
		clr = _color;
	}
}
