using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class MathUtil
{
    /// <summary>
    /// Picks an index with probability rate / sum of rates; -1 when no rate is above 0.
    /// </summary>
    public static int GetRandomRate(List<int> _rateList)
    {
        // Rates of 0 or below are skipped here and in the pick loop, so they can never be chosen.
        int total = 0;
        for (int i = 0; i < _rateList.Count; ++i)
        {
            if (_rateList[i] > 0)
                total += _rateList[i];
        }

        if (total <= 0)
            return -1;

        // The int version of Random.Range excludes the top value, so pick is 0..total-1. With
        // rates {3, 0, 5}, total is 8: a pick of 0..2 returns index 0 and 3..7 returns index 2.
        int pick = Random.Range(0, total);
        for (int i = 0; i < _rateList.Count; ++i)
        {
            if (_rateList[i] <= 0)
                continue;

            if (pick < _rateList[i])
                return i;

            pick -= _rateList[i];
        }
        return -1;
    }

    /// <summary>
    /// Whole amount with thousands separators: 1234567 -> "1,234,567".
    /// </summary>
    public static string GetGoldString(long _gold)
    {
        // Invariant culture always gives "," for thousands, whatever the device locale.
        return _gold.ToString("#,0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Short amount for small labels: 950 -> "950", 12500 -> "12.5K", 3400000 -> "3.4M".
    /// </summary>
    public static string GetGoldText(long _gold)
    {
        // Thresholds use the absolute value while the sign stays in the output: -12500 gives
        // "-12.5K".
        long abs = _gold < 0 ? -_gold : _gold;
        if (abs < 10000)
            return GetGoldString(_gold);
        if (abs < 1000000)
            return (_gold / 1000f).ToString("0.#", CultureInfo.InvariantCulture) + "K";
        if (abs < 1000000000)
            return (_gold / 1000000f).ToString("0.#", CultureInfo.InvariantCulture) + "M";
        return (_gold / 1000000000f).ToString("0.#", CultureInfo.InvariantCulture) + "B";
    }

    /// <summary>
    /// Whole minutes of a time in seconds.
    /// </summary>
    public static int GetMinute(int _seconds)
    {
        return _seconds / 60;
    }

    /// <summary>
    /// Seconds past the minute, two digits for a "m:ss" label.
    /// </summary>
    public static string GetSecond(int _seconds)
    {
        return (_seconds % 60).ToString("00", CultureInfo.InvariantCulture);
    }

    public static float GetDistance(Vector3 _from, Vector3 _to)
    {
        return Vector3.Distance(_from, _to);
    }

    /// <summary>
    /// Vector from one point to another (not normalized).
    /// </summary>
    public static Vector3 GetDirection(Vector3 _from, Vector3 _to)
    {
        return _to - _from;
    }

    /// <summary>
    /// Point at _t (0..1) on the quadratic Bezier curve from _p0 through control _p1 to _p2.
    /// </summary>
    public static Vector3 GetBezier3(Vector3 _p0, Vector3 _p1, Vector3 _p2, float _t)
    {
        float u = 1f - _t;
        // The weights (1-t)², 2(1-t)t and t² always sum to 1. At t = 0 this gives _p0, and at t =
        // 1 it gives _p2. The curve passes near _p1 but not through it.
        return _p0 * (u * u) + _p1 * (2f * u * _t) + _p2 * (_t * _t);
    }

    /// <summary>
    /// Is the target inside the fan of _angle degrees (on the ground plane) in front of a viewer at _pos facing _rot?
    /// An angle of 0 or 360 and more means no fan limit.
    /// </summary>
    public static bool IsSightDetect(Vector3 _pos, Quaternion _rot, Vector3 _target, float _angle)
    {
        if (_angle <= 0f || _angle >= 360f)
            return true;

        Vector3 dir = _target - _pos;
        // Flattening to the ground plane ignores height differences, so a target above or below
        // still counts if its direction on the ground is inside the fan.
        dir.y = 0f;
        // A target at the viewer's own ground spot has no direction and counts as seen.
        if (dir.sqrMagnitude <= 0f)
            return true;

        Vector3 forward = _rot * Vector3.forward;
        forward.y = 0f;

        // Vector3.Angle returns 0..180 on either side, so compare against half the fan. A 90
        // degree fan accepts targets up to 45 degrees left or right.
        return Vector3.Angle(forward, dir) <= _angle * 0.5f;
    }
}
