/*
 * Extension methods on Transform that change one component of the local position, world Y
 * position, local Euler angles or local scale. Most build a new Vector3 from the current value
 * with one component replaced or offset, then assign the whole vector back. Unity exposes these
 * properties as struct copies, so a component can't be assigned in place. The _R variants add to
 * the current component instead of replacing it. No state is kept between calls.
 */
using UnityEngine;

public static class Extension {

    public static void SetLocalPositionX( this Transform transform, float x ) {
        Vector3 localPos = new Vector3( x, transform.localPosition.y, transform.localPosition.z );
        transform.localPosition = localPos;
    }

    /// <summary>
    /// Relative move: with localPosition.x at 5 and x = 2, the result is 7.
    /// </summary>
    public static void SetLocalPositionX_R( this Transform transform, float x ) {
        Vector3 localPos = new Vector3( transform.localPosition.x + x, transform.localPosition.y, transform.localPosition.z );
        transform.localPosition = localPos;
    }

    /// <summary>
    /// Works in world space, unlike the local setters here, so the parent's transform decides what
    /// the resulting localPosition is.
    /// </summary>
    public static void SetPositionY( this Transform transform, float y ) {
        Vector3 pos = new Vector3( transform.position.x, y, transform.position.z );
        transform.position = pos;
    }

    public static void SetLocalPositionY( this Transform transform, float y ) {
        Vector3 localPos = new Vector3( transform.localPosition.x, y, transform.localPosition.z );
        transform.localPosition = localPos;
    }

    public static void SetLocalPositionY_R( this Transform transform, float y ) {
        Vector3 localPos = new Vector3( transform.localPosition.x, transform.localPosition.y + y, transform.localPosition.z );
        transform.localPosition = localPos;
    }

    public static void SetLocalPositionZ( this Transform transform, float z ) {
        Vector3 localPos = new Vector3( transform.localPosition.x, transform.localPosition.y, z );
        transform.localPosition = localPos;
    }

    public static void SetLocalPositionZ_R( this Transform transform, float z ) {
        Vector3 localPos = new Vector3( transform.localPosition.x, transform.localPosition.y, transform.localPosition.z + z );
        transform.localPosition = localPos;
    }

    /// <summary>
    /// Unity returns localEulerAngles converted from the stored quaternion, usually in the 0 to 360
    /// range. The other two axes may read back as different but equivalent values from the ones
    /// last set.
    /// </summary>
    public static void SetLocalEulerAnglesX( this Transform transform, float x ) {
        Vector3 localAngles = new Vector3( x, transform.localEulerAngles.y, transform.localEulerAngles.z );
        transform.localEulerAngles = localAngles;
    }

    /// <summary>
    /// Relative turn: with x at 350 and x = 20, the result is 370, which Unity keeps as a rotation
    /// equal to 10 degrees.
    /// </summary>
    public static void SetLocalEulerAnglesX_R( this Transform transform, float x ) {
        Vector3 localAngles = new Vector3( transform.localEulerAngles.x + x, transform.localEulerAngles.y, transform.localEulerAngles.z );
        transform.localEulerAngles = localAngles;
    }

    public static void SetLocalEulerAnglesY( this Transform transform, float y ) {
        Vector3 localAngles = new Vector3( transform.localEulerAngles.x, y, transform.localEulerAngles.z );
        transform.localEulerAngles = localAngles;
    }

    public static void SetLocalEulerAnglesY_R( this Transform transform, float y ) {
        Vector3 localAngles = new Vector3( transform.localEulerAngles.x, transform.localEulerAngles.y + y, transform.localEulerAngles.z );
        transform.localEulerAngles = localAngles;
    }

    public static void SetLocalEulerAnglesZ( this Transform transform, float z ) {
        Vector3 localAngles = new Vector3( transform.localEulerAngles.x, transform.localEulerAngles.y, z );
        transform.localEulerAngles = localAngles;
    }

    public static void SetLocalEulerAnglesZ_R( this Transform transform, float z ) {
        Vector3 localAngles = new Vector3( transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + z );
        transform.localEulerAngles = localAngles;
    }

    public static void SetLocalScaleX( this Transform transform, float x ) {
        Vector3 localScale = new Vector3( x, transform.localScale.y, transform.localScale.z );
        transform.localScale = localScale;
    }

    public static void SetLocalScaleY( this Transform transform, float y ) {
        Vector3 localScale = new Vector3( transform.localScale.x, y, transform.localScale.z );
        transform.localScale = localScale;
    }

    public static void SetLocalScaleZ( this Transform transform, float z ) {
        Vector3 localScale = new Vector3( transform.localScale.x, transform.localScale.y, z );
        transform.localScale = localScale;
    }

	/// <summary>
	/// Uniform scale: s = 2 gives (2, 2, 2), and any earlier per-axis values are discarded.
	/// </summary>
	public static void SetLocalScale( this Transform transform, float s ) {
		Vector3 localScale = new Vector3( s, s, s );
		transform.localScale = localScale;
	}

}
