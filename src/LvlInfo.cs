/*
 * Holds a level's saved state plus general helpers. LevelInfo carries progress and the time, frags
 * and waves of a result, and exposes them through ApplicationManager.ILvlStatistics. XmlLevelInfo
 * is its public-field twin that LevelSaver serialises, with time kept as ticks; each class has a
 * constructor taking the other. DigMetods is a static set of math, conversion, hierarchy, texture
 * and coroutine helpers with no shared state; InversePatch calls Upend and the vector helpers call
 * InvertValue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

#region LEVEL INFO
[System.Serializable]
public class LevelInfo : ApplicationManager.ILvlStatistics, IComparable
{
    #region VARIABLES
    public LvlState progress;
    private TimeSpan time;
    private int   frags;
    private int   waves;
    #endregion VARIABLES
    #region INIT
    public LevelInfo()
    {
    }

    /// <summary>
    /// Загружает состояние из файла
    /// </summary>
    public LevelInfo(XmlLevelInfo source)
    {
        this.progress = source.progress;
        // Ticks written by XmlLevelInfo come back as the same TimeSpan.
        this.time = new TimeSpan(source.time);
        this.frags = source.frags;
        this.waves = source.waves;
    }

    /// <summary>
    /// Создает состояние со значениями
    /// </summary>
    /// <param name="_time">время окончания</param>
    /// <param name="_frags">количество фрагов</param>
    /// <param name="_waves">количество волн</param>
    /// <param name="_progress">состояние</param>
    public LevelInfo(TimeSpan _time, int _frags, int _waves, LvlState _progress = LvlState.locked)
    {
        this.time = _time;
        this.frags = _frags;
        this.waves = _waves;
        this.progress = _progress;
    }
    #endregion INIT

    #region EDITOR METODS
    /// <summary>
    /// Overwrites the results but leaves progress as it is.
    /// </summary>
    public void SetResult(TimeSpan _time, int _frags, int _waves)
    {
        time = _time;
        frags = _frags;
        waves = _waves;
    }
    #endregion EDITOR METODS

    #region Interface
    /// <summary>
    /// Orders by elapsed time, longest first: with this at 10 s and obj at 20 s the result is 1, so
    /// this sorts after obj. Null sorts before this, and an object that is not a LevelInfo compares
    /// equal.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (obj == null) return 1;

        if (obj is LevelInfo)
        {
            LevelInfo a = obj as LevelInfo;

            if( a.time == time)
            {
                return 0;
            }
            else if (a.time > time)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Открывает следующее состояние уровня, если текущее не последнее
    /// </summary>
    public bool OpenNextLvlState(LvlState currentLvlState)
    {
        // Compares the state's numeric value with the count of enum names minus one, so the last
        // declared state cannot advance; this matches only while values run 0, 1, 2 in declaration
        // order.
        if ((byte)currentLvlState != Enum.GetNames(typeof(LvlState)).Length - 1)
        {
            // With five names, current 2 gives next 3: progress 1 rises to 3, progress 4 stays 4.
            // The result is true even when progress does not change.
            int nextState = (byte)currentLvlState + 1;
            if ((byte)progress < nextState)
            {
                progress = (LvlState)(byte)nextState;
            }
            return true;
        }
        return false;
    }

    public bool IsRePlay
    {
        get
        {
            // True when the selected mode's value is below the saved progress, e.g. mode 1 against
            // progress 3.
            return (byte)ApplicationManager.SelectedGameMode < (byte)progress;
        }
    }

    public TimeSpan ElapsedTime
    {
        get
        {
            return time;
        }
    }

    public int Frags
    {
        get
        {
            return frags;
        }
    }

    public short Waves
    {
        get
        {
            // Narrowed to short, so counts above 32767 wrap.
            return (short)waves;
        }
    }
    #endregion Interface
}

public class XmlLevelInfo
{
    public LvlState progress;
    public long time;
    public int frags;
    public int waves;

    /// <summary>
    /// XmlSerializer needs a public parameterless constructor to rebuild instances.
    /// </summary>
    public XmlLevelInfo()
    {
    }

    public XmlLevelInfo(LevelInfo source)
    {
        this.progress = source.progress;
        // Stored as ticks so the time makes the trip as a plain long.
        this.time = source.ElapsedTime.Ticks;      
        this.frags = source.Frags;
        this.waves = source.Waves;
    }
}

public static class DigMetods
{
    /// <summary>
    /// Переварачивает массив вершин
    /// </summary>
    public static Vector3[] InversePatch(Vector3[] oldPatch)
    {
        // Returns a new reversed copy: for length 4, slot 0 takes element 3 and slot 3 takes
        // element 0. The input is left unchanged, and an empty input gives an empty array.
        int lenghtPatch = oldPatch.Length;
        Vector3[] newPatch = new Vector3[lenghtPatch];
        for (int i = 0; i < lenghtPatch; i++)
        {
            newPatch[i] = oldPatch[Upend(i, lenghtPatch - 1)];
        }
        return newPatch;
    }

    #region CONVERT METODS
    /// <summary>
    /// Конвертирует bool в число
    /// </summary>
    public static int ConvertBoolToInt(bool isBool)
    {
        if (isBool == true)
        {
            return 1;
        }
        else
            return 0;
    }

    public enum TypeFormat { txt, csv }

    /// <summary>
    /// Конвертирует int в bool
    /// </summary>
    public static bool ConvertIntToBool(int valueInt)
    {
        // Only exactly 1 gives true; 2 or -1 give false.
        if (valueInt == 1)
        {
            return true;
        }
        else
            return false;
    }
    /// <summary>
    /// Переворачивает значение оси, для симметрии в разных системах координат
    /// </summary>
    public static float Upend(float value, float maxValue = 1f)
    {
        // Mirrors within 0 to maxValue: 0.25 with the default 1 gives 0.75.
        return (maxValue - value);
    }

    /// <summary>
    /// Переворачивает положение элемента в массиве
    /// </summary>
    public static int Upend(int value, int maxValue)
    {
        return (maxValue - value);
    }

    public static bool RandomUse(int percent)
    {
        // Random.Range with ints excludes the upper bound, so seed is 0 to 100 and percent 30
        // succeeds on 30 of 101 outcomes. Percent 0 never succeeds and anything above 100 always
        // does.
        int seed = UnityEngine.Random.Range(0, 101);
        if (seed >= percent)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Вычисляет процент от числа
    /// </summary>
    public static float PercentToNumber(float percent, float fullValue)
    {
        // 25 percent of 200 gives 50.
        return fullValue * percent / 100;
    }

    /// <summary>
    /// Вычисляет сколько процентов количество в максимальном
    /// </summary>
    public static float NumberToPercent(float targetValue, float fullValue)
    {
        // 50 of 200 gives 25; a fullValue of 0 yields infinity or NaN under float rules.
        return targetValue * 100 / fullValue;
    }

    public  static float AngleDifferenceVectors(Vector2 oldDirection, Vector2 newDirection)
    {
        // The sign comes from which side of newDirection oldDirection lies on. For new (0,1) the
        // perpendicular is (1,0), so old (1,0) gives +90 and old (-1,0) gives -90. A dot product
        // of exactly zero, as with opposite vectors, takes the negative sign.
        var perpendicular = PerpendicularForVector(newDirection);

        float angle = Vector2.Angle(oldDirection, newDirection);
        float sign = Vector2.Dot(oldDirection, perpendicular) > 0 ? 1 : -1;
        float signedAngle = sign * angle;
        return (signedAngle);
    }

    public static float AngleDifferenceVectors(Vector3 oldDirection, Vector3 newDirection)
    {
        // Uses the world up axis, so only the horizontal side decides the sign: new (0,0,1) gives
        // perpendicular (1,0,0), and old (1,0,0) yields +90.
        Vector3 perpendicular = Vector3.Cross(Vector3.up, newDirection);

        float angle = Vector3.Angle(oldDirection, newDirection);
        float sign = Vector3.Dot(oldDirection, perpendicular) > 0 ? 1 : -1;
        float signedAngle = sign * angle;
        return (signedAngle);
    }

    static float InvertSign(float value)
    {
        // Mathf.Sign returns 1 for zero, so zero maps to -1 here and InvertValue simply negates
        // its input.
        float sign = Mathf.Sign(value);

        if (sign == -1)
        {
            return 1;
        }

        return -1;
    }

    public static float InvertValue(float value)
    {
        float newValue = Mathf.Abs(value) * InvertSign(value);

        return newValue;
    }

    public static Vector2 InvertVector(Vector2 vector)
    {
        return new Vector2(InvertValue(vector.x), InvertValue(vector.y));
    }

    public static Vector2 PerpendicularForVector(Vector2 vector, bool rotateRight = true)
    {
        if (rotateRight)
        {
            // Rotates 90 degrees clockwise, so (1,0) becomes (0,-1); the other branch rotates
            // counterclockwise, giving (0,1).
            return new Vector2(vector.y, InvertValue(vector.x));
        }
            return new Vector2(InvertValue(vector.y), vector.x);
    }

    /// <summary>
    /// Корутин для ожидания, не завяящий от Time.timeScale
    /// </summary>
    public static IEnumerator RealWaintSeconds(float timeDelay)
    {
        // Uses realtimeSinceStartup, so the wait ignores Time.timeScale; it ends at the first
        // frame end after the delay has passed.
        float startTime = Time.realtimeSinceStartup;

        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (Time.realtimeSinceStartup > startTime + timeDelay)
            {
                break;
            }
        }
    }
    #endregion CONVERT METODS

    #region GET COMPONENTS

    public static PropertySkill[] GetComponentsPropertySkill(GameObject searchingObject)
    {
        var allObjects = GetAllObjectInChildrens(searchingObject);
        List<PropertySkill> resultList = new List<PropertySkill>();
        // GetComponent returns one component per object, so a second PropertySkill on the same
        // object is not collected.
        foreach (GameObject p in allObjects)
        {
            if (p.GetComponent<PropertySkill>())
            {
                resultList.Add(p.GetComponent<PropertySkill>());
            }
        }
        return resultList.ToArray();
    }

    public static GameObject[] GetAllObjectInChildrens(GameObject objetOfSearch)
    {
        List<GameObject> returnList = new List<GameObject>();
        List<GameObject> inputList = new List<GameObject>();
        List<GameObject> outputList = new List<GameObject>();

        inputList.Add(objetOfSearch);
        // Walks the hierarchy level by level: a root with children A and B, where A has child C,
        // yields A, B, C and then the root, added last.
        while (inputList.Count > 0)
        {
            outputList.Clear();
            foreach (GameObject p in inputList)
            {
                outputList.AddRange(GetChildrens(p));
            }

            inputList.Clear();
            inputList.AddRange(outputList);
            returnList.AddRange(outputList);
        }

        returnList.Add(objetOfSearch);
        return returnList.ToArray();
    }

    static List<GameObject> GetChildrens(GameObject objetOfSearch)
    {
        List<GameObject> returnList = new List<GameObject>();
        for (int i = 0; i < objetOfSearch.transform.childCount; i++)
        {
            returnList.Add(objetOfSearch.transform.GetChild(i).gameObject);
        }
        return returnList;
    }
    #endregion GET COMPONENTS

    #region CUSTOMIZE
    public static Color ElementToColor(TypeElement element)
    {
        // Values not listed fall through to white, the same as empty.
        if (element == TypeElement.empty)
        {
            return Color.white;
        }
        if (element == TypeElement.air)
        {
            return Color.cyan;
        }
        if (element == TypeElement.darkness)
        {
            return Color.magenta;
        }
        if (element == TypeElement.earth)
        {
            return Color.green;
        }
        if (element == TypeElement.fire)
        {
            return Color.red;
        }
        if (element == TypeElement.light)
        {
            return Color.yellow;
        }
        if (element == TypeElement.water)
        {
            return Color.blue;
        }
        return Color.white;
    }
    #endregion CUSTOMIZE

    #region GRAPHICS
    public static Texture2D MixTexures(Texture2D first, Texture2D second, float mix)
    {
        // Only the upper bound is clamped here; Color.Lerp clamps its factor to 0 to 1 anyway.
        if (mix > 1f)
        {
            mix = 1f;
        }

        Color[] textureData1 = new Color[0];
        textureData1 = first.GetPixels();

        Color[] textureData2 = new Color[0];
        textureData2 = second.GetPixels();

        // Sized by the first texture: second needs at least as many pixels, and the result takes
        // first's width and height. Both textures must be readable for GetPixels.
        Color[] pixels = new Color[textureData1.Length];

        for (int i = 0; i < pixels.Length; ++i)
        {
            pixels[i] = Color.Lerp(textureData1[i], textureData2[i], mix);
        }

        Texture2D result = new Texture2D(first.width, first.height);
        result.SetPixels(pixels);
        result.Apply();

        return result;
    }
    #endregion GRAPHICS

    #region TIME
    /// <summary>
    /// Корутин, используемый для плавного изменения UnityEngine.Time.timeScale
    /// </summary>
    /// <param name="time">Время за которое будет происходить измемение</param>
    /// <param name="targetTimeScale">TimeScale на котором закончится изменение</param>
    public static IEnumerator CorontineChangeTimeScale(float time, float targetTimeScale)
    {
        // The step count is fixed from the frame time at the start. A duration of 1 with deltaTime
        // 0.02 gives 50 steps, and mix runs i/49 from 0 to 1, so timeScale reaches the target on
        // the last step. Frame rate changes stretch or shorten the real duration.
        float countSteps = time / Time.deltaTime;
        float startTimeScale = Time.timeScale;
        for (int i = 0; i < countSteps; i++)
        {
            float mix = i / (countSteps - 1);
            yield return new WaitForEndOfFrame();

            Time.timeScale = Mathf.Lerp(startTimeScale, targetTimeScale, mix);
        }
    }
    #endregion TIME

    #region VECTOR
    public static float CalculateCoefficient(float targetValue, float minValue, float maxValue)
    {
        // Unclamped inverse lerp: 5 in 0 to 10 gives 0.5, and 15 gives 1.5.
        return ((targetValue - minValue) / (maxValue - minValue));
    }
    #endregion VECTOR

    #region EDITORS
    /// <summary>
    /// Метод для вызова в классах Editor, для перезаписи префабов
    /// </summary>
    public static void SetDirtyPrefabs(UnityEngine.Object targetObject)
    {
        Debug.LogWarning("this metod use only editor");
    }
    #endregion EDITORS

    #region check TimeScale
    /// <summary>
    /// При возобновлении TimeScale убирает остаточное время
    /// </summary>
    public static IEnumerator WaitTimeIfEnable(MonoBehaviour source, float timeWait)
    {
        float timeProcess = 0;
        while (timeProcess < timeWait)
        {
            yield return new WaitForEndOfFrame();
            // Time builds up only while source is enabled, and deltaTime is scaled, so paused or
            // disabled stretches do not count toward timeWait.
            if (source.enabled == true)
            {
                timeProcess += Time.deltaTime;
            }
        }
    }
    #endregion check TimeScale

    public static TimeSpan SecondsToTimeSpan(this float _seconds)
    {
        int h, m, s;
        // Extension on float: 3725.8 gives h 1, m 62 minus 60 = 2 and s 5, so 1:02:05; fractions
        // of a second are dropped.
        h = (int)((float)(_seconds / 60) / 60);
        m = (int)((float)(_seconds / 60)) - h*60;
        s = (int)((float)(_seconds - (m*60) - (h*3600) ) );
        return new TimeSpan(h, m, s);
    }

}
#endregion LEVEL INFO
