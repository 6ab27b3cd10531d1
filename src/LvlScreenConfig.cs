/*
 * Loads one sprite per level from Resources, each named by its level index under the layouts
 * folder, and serves them through a static lookup. Start fills the array before it registers the
 * instance, so lookups fail until Start has run.
 */
using UnityEngine;

public class LvlScreenConfig : MonoBehaviour
{
    private const string ScreenPath = "LvlScreenLayuots/"; 
    private static LvlScreenConfig _instanse;
    private readonly Sprite[] _conf = new Sprite[ApplicationManager.LvlCount];
    
    public static bool TryGetScreenSprite(byte lvlNo, out Sprite result)
    {
        result = null;
        // Returns false with no loaded instance or for an index past the level count. A true
        // result can still carry a null sprite when Resources found no asset.
        if (_instanse == null || lvlNo >= _instanse._conf.Length)
        {
            return false;
        }
        result = _instanse._conf[lvlNo];
        return true;
    }

    void OnDestroy()
    {
        if(_instanse == this)
            _instanse = null;
    }

    void Start()
    {
        for (byte i = 0; i < _conf.Length; i++)
        {
            _conf[i] = Resources.Load<Sprite>(ScreenPath + i);
        }
        _instanse = this;
    }
}
