using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// Writes every character past ASCII as \uXXXX, so names travel through the JSON messages as
    /// plain ASCII; DecodeEncodedNonAsciiCharacters turns them back.
    /// </summary>
    public static string EncodeNonAsciiCharacters(string value)
    {
        var sb = new StringBuilder();
        foreach (char c in value)
        {
            if (c > 127)
                sb.Append("\\u").Append(((int) c).ToString("x4"));
            else
                sb.Append(c);
        }
        return sb.ToString();
    }

    public static string DecodeEncodedNonAsciiCharacters(string value)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < value.Length; i++)
        {
            int code;
            if (value[i] == '\\' && i + 5 < value.Length && value[i + 1] == 'u'
                && int.TryParse(value.Substring(i + 2, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
            {
                sb.Append((char) code);
                i += 5;
            }
            else
                sb.Append(value[i]);
        }
        return sb.ToString();
    }

    public static long UnixTimeMillis()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    public static string GetPlatform()
    {
        return Environment.OSVersion.Platform.ToString();
    }

    public static void AppendLine(StringBuilder builder, string line)
    {
        builder.Append(line).Append('\n');
    }

    /// <summary>The element at index; with clamp, an index past either end gives the nearest element.</summary>
    public static T GetArrayElement<T>(T[] array, int index, bool clamp)
    {
        if (array == null || array.Length == 0)
            return default(T);
        if (clamp)
            index = Mathf.Clamp(index, 0, array.Length - 1);
        return index >= 0 && index < array.Length ? array[index] : default(T);
    }

    /// <summary>True in the frame the key goes down with exactly these modifier keys held.</summary>
    public static bool GetKeyDown(KeyCode key, bool ctrl, bool alt, bool shift)
    {
        return Input.GetKeyDown(key)
            && ctrl == (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
            && alt == (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
            && shift == (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift));
    }

    public static void SetTimeScale(float timeScale)
    {
        Time.timeScale = timeScale;
    }

    public static void Shuffle<T>(this List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T swap = list[i];
            list[i] = list[j];
            list[j] = swap;
        }
    }

    public static string Format00(this int value)
    {
        return value.ToString("00");
    }

    /// <summary>
    /// Shows the object's ghost: count copies that fade out over time, one after another, then
    /// vanish. onStart runs at once, onFinish when the last ghost is gone.
    /// </summary>
    public static void AnimateGhost(this GameObject go, int count, float time, Action onStart, Action onFinish)
    {
        if (onStart != null)
            onStart();
        for (int i = 0; i < count; i++)
        {
            GameObject ghost = NGUITools.AddChild(go.transform.parent != null ? go.transform.parent.gameObject : go, go);
            TweenAlpha tween = TweenAlpha.Begin(ghost, time * (i + 1) / count, 0f);
            bool last = i == count - 1;
            EventDelegate.Set(tween.onFinished, () => {
                UnityEngine.Object.Destroy(ghost);
                if (last && onFinish != null)
                    onFinish();
            }, true);
        }
    }
}
