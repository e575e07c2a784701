using System;

public sealed class EasingHelper
{
    public static float Ease(EasingType ease, float time)
    {
        switch(ease)
        {
            default:
            case EasingType.Linear: return LinearTween(time);
            case EasingType.InQuad: return EaseInQuad(time);
            case EasingType.OutQuad: return EaseOutQuad(time);
            case EasingType.InOutQuad: return EaseInOutQuad(time);
            case EasingType.InCubic: return EaseInCubic(time);
            case EasingType.OutCubic: return EaseOutCubic(time);
            case EasingType.InOutCubic: return EaseInOutCubic(time);
            case EasingType.InQuart: return EaseInQuart(time);
            case EasingType.OutQuart: return EaseOutQuart(time);
            case EasingType.InOutQuart: return EaseInOutQuart(time);
            case EasingType.InQuint: return EaseInQuint(time);
            case EasingType.OutQuint: return EaseOutQuint(time);
            case EasingType.InOutQuint: return EaseInOutQuint(time);
            case EasingType.InSine: return EaseInSine(time);
            case EasingType.OutSine: return EaseOutSine(time);
            case EasingType.InOutSine: return EaseInOutSine(time);
            case EasingType.InExpo: return EaseInExpo(time);
            case EasingType.OutExpo: return EaseOutExpo(time);
            case EasingType.InOutExpo: return EaseInOutExpo(time);
            case EasingType.InCirc: return EaseInCirc(time);
            case EasingType.OutCirc: return EaseOutCirc(time);
            case EasingType.InOutCirc: return EaseInOutCirc(time);
        }
    }

    public static float Ease(EasingType ease, float start, float end, float time)
    {
        switch(ease)
        {
            case EasingType.Linear: return LinearTween(start, end, time);
            case EasingType.InQuad: return EaseInQuad(start, end, time);
            case EasingType.OutQuad: return EaseOutQuad(start, end, time);
            case EasingType.InOutQuad: return EaseInOutQuad(start, end, time);
            case EasingType.InCubic: return EaseInCubic(start, end, time);
            case EasingType.OutCubic: return EaseOutCubic(start, end, time);
            case EasingType.InOutCubic: return EaseInOutCubic(start, end, time);
            case EasingType.InQuart: return EaseInQuart(start, end, time);
            case EasingType.OutQuart: return EaseOutQuart(start, end, time);
            case EasingType.InOutQuart: return EaseInOutQuart(start, end, time);
            case EasingType.InQuint: return EaseInQuint(start, end, time);
            case EasingType.OutQuint: return EaseOutQuint(start, end, time);
            case EasingType.InOutQuint: return EaseInOutQuint(start, end, time);
            case EasingType.InSine: return EaseInSine(start, end, time);
            case EasingType.OutSine: return EaseOutSine(start, end, time);
            case EasingType.InOutSine: return EaseInOutSine(start, end, time);
            case EasingType.InExpo: return EaseInExpo(start, end, time);
            case EasingType.OutExpo: return EaseOutExpo(start, end, time);
            case EasingType.InOutExpo: return EaseInOutExpo(start, end, time);
            case EasingType.InCirc: return EaseInCirc(start, end, time);
            case EasingType.OutCirc: return EaseOutCirc(start, end, time);
            case EasingType.InOutCirc: return EaseInOutCirc(start, end, time);
            default: return time;
        }
    }

    public static float LinearTween(float time)
    {
        return time;
    }

    public static float LinearTween(float start, float end, float time)
    {
        return (end - start) * time + start;
    }

    public static float EaseInQuad(float time)
    {
        return time * time;
    }

    public static float EaseInQuad(float start, float end, float time)
    {
        return ((end - start) * time * time + start);
    }

    public static float EaseOutQuad(float time)
    {
        return -time * (time - 2);
    }

    public static float EaseOutQuad(float start, float end, float time)
    {
        return -(end - start) * time * (time - 2) + start;
    }

    public static float EaseInOutQuad(float time)
    {
        time *= 2;
        if(time < 1) return 0.5f * time * time;
        --time;
        return -0.5f * (time * (time - 2) - 1);
    }

    public static float EaseInOutQuad(float start, float end, float time)
    {
        time *= 2;
        if(time < 1) return (end - start) / 2 * time * time + start;
        time = time - 1;
        return -(end - start) / 2 * (time * (time - 2) - 1) + start;
    }

    public static float EaseInCubic(float time)
    {
        return time * time * time;
    }

    public static float EaseInCubic(float start, float end, float time)
    {
        return (end - start) * time * time * time + start;
    }

    public static float EaseOutCubic(float time)
    {
        --time;
        return time * time * time + 1;
    }

    public static float EaseOutCubic(float start, float end, float time)
    {
        --time;
        return (end - start) * (time * time * time + 1) + start;
    }

    public static float EaseInOutCubic(float time)
    {
        time *= 2;
        if(time < 1) return 0.5f * time * time * time;
        time -= 2;
        return 0.5f * (time * time * time + 2);
    }

    public static float EaseInOutCubic(float start, float end, float time)
    {
        time *= 2;
        if(time < 1) return (end - start) / 2 * time * time * time + start;
        time -= 2;
        return (end - start) / 2 * (time * time * time + 2) + start;
    }

    public static float EaseInQuart(float time)
    {
        return time * time * time * time;
    }

    public static float EaseInQuart(float start, float end, float time)
    {
        return (end - start) * time * time * time * time + start;
    }

    public static float EaseOutQuart(float time)
    {
        --time;
        return -1 * (time * time * time * time - 1);
    }

    public static float EaseOutQuart(float start, float end, float time)
    {
        --time;
        return -(end - start) * (time * time * time * time - 1) + start;
    }

    public static float EaseInOutQuart(float time)
    {
        time *= 2;
        if(time < 1) return 0.5f * time * time * time * time;
        time -= 2;
        return -0.5f * (time * time * time * time - 2);
    }

    public static float EaseInOutQuart(float start, float end, float time)
    {
        time *= 2;
        if(time < 1) return (end - start) / 2 * time * time * time * time + start;
        time -= 2;
        return -(end - start) / 2 * (time * time * time * time - 2) + start;
    }

    public static float EaseInQuint(float time)
    {
        return time * time * time * time * time;
    }

    public static float EaseInQuint(float start, float end, float time)
    {
        return (end - start) * time * time * time * time * time + start;
    }

    public static float EaseOutQuint(float time)
    {
        --time;
        return time * time * time * time * time + 1;
    }

    public static float EaseOutQuint(float start, float end, float time)
    {
        --time;
        return (end - start) * (time * time * time * time * time + 1) + start;
    }

    public static float EaseInOutQuint(float time)
    {
        time *= 2;
        if(time < 1) return 0.5f * time * time * time * time * time;
        time -= 2;
        return 0.5f * (time * time * time * time * time + 2);
    }

    public static float EaseInOutQuint(float start, float end, float time)
    {
        time *= 2;
        if(time < 1) return (end - start) / 2 * time * time * time * time * time + start;
        time -= 2;
        return (end - start) / 2 * (time * time * time * time * time + 2) + start;
    }

    public static float EaseInSine(float time)
    {
        return -1 * (float)Math.Cos(time * (Math.PI / 2)) + 1;
    }

    public static float EaseInSine(float start, float end, float time)
    {
        return -(end - start) * (float)Math.Cos(time * (Math.PI / 2)) + end;
    }

    public static float EaseOutSine(float time)
    {
        return (float)Math.Sin(time * (Math.PI / 2));
    }

    public static float EaseOutSine(float start, float end, float time)
    {
        return (end - start) * (float)Math.Sin(time * (Math.PI / 2)) + start;
    }

    public static float EaseInOutSine(float time)
    {
        return -0.5f * ((float)Math.Cos(Math.PI * time) - 1);
    }

    public static float EaseInOutSine(float start, float end, float time)
    {
        return -(end - start) / 2 * ((float)Math.Cos(Math.PI * time) - 1) + start;
    }

    public static float EaseInExpo(float time)
    {
        return (float)Math.Pow(2, 10 * (time - 1));
    }

    public static float EaseInExpo(float start, float end, float time)
    {
        return (end - start) * (float)Math.Pow(2, 10 * (time - 1)) + start;
    }

    public static float EaseOutExpo(float time)
    {
        return -(float)Math.Pow(2, -10 * time) + 1;
    }

    public static float EaseOutExpo(float start, float end, float time)
    {
        return (end - start) * (-(float)Math.Pow(2, -10 * time) + 1) + start;
    }

    public static float EaseInOutExpo(float time)
    {
        time *= 2;
        if(time < 1) return (float)Math.Round(0.5 * Math.Pow(2, 10 * (time - 1)), 3);
        --time;
        return (float)Math.Round(0.5 * (-Math.Pow(2, -10 * time) + 2), 3);
    }

    public static float EaseInOutExpo(float start, float end, float time)
    {
        time *= 2;
        if(time < 1) return (float)Math.Round((end - start) / 2 * Math.Pow(2, 10 * (time - 1)) + start, 3);
        --time;
        return (float)Math.Round((end - start) / 2 * (-Math.Pow(2, -10 * time) + 2) + start, 3);
    }

    public static float EaseInCirc(float time)
    {
        return -1 * ((float)Math.Sqrt(1 - time * time) - 1);
    }

    public static float EaseInCirc(float start, float end, float time)
    {
        return -(end - start) * ((float)Math.Sqrt(1 - time * time) - 1) + start;
    }

    public static float EaseOutCirc(float time)
    {
        --time;
        return (float)Math.Sqrt(1 - time * time);
    }

    public static float EaseOutCirc(float start, float end, float time)
    {
        --time;
        return (end - start) * (float)Math.Sqrt(1 - time * time) + start;
    }

    public static float EaseInOutCirc(float time)
    {
        time *= 2;
        if(time < 1) return -0.5f * ((float)Math.Sqrt(1 - time * time) - 1);
        time -= 2;
        return 0.5f * ((float)Math.Sqrt(1 - time * time) + 1);
    }

    public static float EaseInOutCirc(float start, float end, float time)
    {
        time *= 2;
        if(time < 1) return -(end - start) / 2 * ((float)Math.Sqrt(1 - time * time) - 1) + start;
        time -= 2;
        return (end - start) / 2 * ((float)Math.Sqrt(1 - time * time) + 1) + start;
    }
}
