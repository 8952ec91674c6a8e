using UnityEngine;

/// <summary>
/// Small shared helpers: time and version text, vector geometry, bit fields and ballistics.
/// </summary>
public static class KAuxLib
{
    /// <summary>
    /// "MM:SS", or "H:MM:SS" from one hour on (hours are not wrapped into days); _showHour always
    /// gives the hours, as "HH:MM:SS". Negative seconds count as zero.
    /// </summary>
    public static string FormatSeconds(int _secs, bool _showHour)
    {
        if (_secs < 0)
        {
            _secs = 0;
        }
        int hour = _secs / 3600;
        int min = (_secs / 60) % 60;
        int sec = _secs % 60;
        if (_showHour || hour > 0)
        {
            return hour.ToString("00") + ":" + min.ToString("00") + ":" + sec.ToString("00");
        }
        return min.ToString("00") + ":" + sec.ToString("00");
    }

    /// <summary>
    /// Whole days and hours, e.g. "3 Day 5 Hour" with the localized unit words.
    /// </summary>
    public static string FormatSecondsToDay(int _secs)
    {
        if (_secs < 0)
        {
            _secs = 0;
        }
        int day = _secs / 86400;
        int hour = (_secs / 3600) % 24;
        return day + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Day) + " "
            + hour + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Hour);
    }

    /// <summary>
    /// A version number packed as major * 10000 + minor * 100 + build, shown "major.minor.build"
    /// (10203 is "1.2.3").
    /// </summary>
    public static string FormatVersion(int _version)
    {
        return (_version / 10000) + "." + (_version / 100 % 100) + "." + (_version % 100);
    }

    /// <summary>
    /// _vec projected onto the plane perpendicular to _axis (the part of _vec that turns about
    /// _axis); not normalized.
    /// </summary>
    public static Vector3 GetHorizontal(Vector3 _vec, Vector3 _axis)
    {
        Vector3 axis = _axis.normalized;
        return _vec - axis * Vector3.Dot(_vec, axis);
    }

    /// <summary>
    /// Cubic Hermite curve from _p0 (t = 0) to _p1 (t = 1), leaving along _t0 and arriving along
    /// _t1. The tangents are scaled to the distance between the points, so unit forwards bend the
    /// path the same way at any range.
    /// </summary>
    public static Vector3 HermiteCurve(Vector3 _p0, Vector3 _t0, Vector3 _p1, Vector3 _t1, float _t)
    {
        _t = Mathf.Clamp01(_t);
        float dist = (_p1 - _p0).magnitude;
        Vector3 m0 = _t0.normalized * dist;
        Vector3 m1 = _t1.normalized * dist;
        float t2 = _t * _t;
        float t3 = t2 * _t;
        float h00 = 2.0f * t3 - 3.0f * t2 + 1.0f;
        float h10 = t3 - 2.0f * t2 + _t;
        float h01 = -2.0f * t3 + 3.0f * t2;
        float h11 = t3 - t2;
        return _p0 * h00 + m0 * h10 + _p1 * h01 + m1 * h11;
    }

    /// <summary>
    /// _dir (normalized) knocked off course by a random offset of length up to _coef, so a
    /// coefficient of 0.1 scatters within about 6 degrees. The launch position does not change the
    /// spread.
    /// </summary>
    public static Vector3 GetScatterDir(Vector3 _origin, Vector3 _dir, float _coef)
    {
        Vector3 dir = _dir.normalized + Random.insideUnitSphere * _coef;
        if (dir.sqrMagnitude < 1e-8f)
        {
            return _dir.normalized;
        }
        return dir.normalized;
    }

    /// <summary>
    /// A random point at the height of _center, between _minRadius and _maxRadius from it
    /// horizontally.
    /// </summary>
    public static Vector3 RandomPosition(Vector3 _center, float _minRadius, float _maxRadius)
    {
        float angle = Random.Range(0.0f, 2.0f * Mathf.PI);
        float radius = Random.Range(_minRadius, _maxRadius);
        return _center + new Vector3(Mathf.Cos(angle) * radius, 0.0f, Mathf.Sin(angle) * radius);
    }

    /// <summary>
    /// The _count bits of _src starting at bit _start, as a number from 0.
    /// </summary>
    public static int GetBitSection(int _src, int _start, int _count)
    {
        int mask = (int)((1u << _count) - 1u);
        return (int)((uint)_src >> _start) & mask;
    }

    /// <summary>
    /// _src with its _count bits from bit _start replaced by the low bits of _value; the other
    /// bits are kept.
    /// </summary>
    public static int SetBitSection(int _value, int _src, int _start, int _count)
    {
        int mask = (int)((1u << _count) - 1u);
        return (_src & ~(mask << _start)) | ((_value & mask) << _start);
    }

    /// <summary>
    /// Launch pitch, in degrees about the local x axis as Quaternion.Euler takes it (negative
    /// raises the nose), for a shell leaving _from at _speed under Physics.gravity to land on
    /// _to; _useHigh picks the lobbed solution over the flat one. float.PositiveInfinity when the
    /// target is out of reach.
    /// </summary>
    public static float ComputeLaunchAngle(float _speed, Vector3 _from, Vector3 _to, bool _useHigh)
    {
        Vector3 diff = _to - _from;
        float dy = diff.y;
        diff.y = 0.0f;
        float dx = diff.magnitude;
        float g = -Physics.gravity.y;
        if (_speed <= 0.0f)
        {
            return float.PositiveInfinity;
        }
        float v2 = _speed * _speed;
        if (g <= 0.0f || dx < 1e-4f)
        {
            // No drop (or straight up/down): aim along the line.
            return -Mathf.Atan2(dy, dx) * Mathf.Rad2Deg;
        }
        float disc = v2 * v2 - g * (g * dx * dx + 2.0f * dy * v2);
        if (disc < 0.0f)
        {
            return float.PositiveInfinity;
        }
        float root = Mathf.Sqrt(disc);
        float tan = (_useHigh ? v2 + root : v2 - root) / (g * dx);
        return -Mathf.Atan(tan) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Moves a path corner _offset away from the inside of the turn prev -> corner -> next, along
    /// the bisector, so a flyer keeps clear of the obstacle the path bends round. With
    /// _keepHeight the turn is taken in the horizontal plane and the corner keeps its height. A
    /// straight path leaves the corner where it is.
    /// </summary>
    public static Vector3 RelocateCorner(Vector3 _prev, Vector3 _corner, Vector3 _next, float _offset, bool _keepHeight)
    {
        Vector3 inDir = _corner - _prev;
        Vector3 outDir = _next - _corner;
        if (_keepHeight)
        {
            inDir.y = 0.0f;
            outDir.y = 0.0f;
        }
        Vector3 outward = inDir.normalized - outDir.normalized;
        if (outward.sqrMagnitude < 1e-6f || inDir.sqrMagnitude < 1e-8f || outDir.sqrMagnitude < 1e-8f)
        {
            return _corner;
        }
        return _corner + outward.normalized * _offset;
    }
}
