using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
	#region inspector

    public AudioClip[] musics;
    public float nowProgressMusic;

	#endregion

    private int indexNowClip = -1;
    public static bool gameContainsPrefab;

    private void Awake()
    {
        // The static flag keeps a single instance across scene loads. Later copies destroy
        // themselves in Awake.
        if (gameContainsPrefab) Destroy(gameObject);
        else gameContainsPrefab = true;
    }

    void Start()
    {
        // PlayNext increments first, so the first track is the one after the random pick, wrapping
        // at the end.
        indexNowClip = Random.Range(0, musics.Length);

        //Процедура проигрования должна быть один раз в сцене
        if (GetComponent<AudioSource>() == null || musics.Length == 0)
        {
            //В противном случае - объект удаляется
            Destroy(gameObject);
            return;
        }


        //Таким образом объект переживает в игре переключение между сцен
        DontDestroyOnLoad(gameObject);

        PlayNext();
    }

    void PlayNext()
    {
        indexNowClip++;
        if (indexNowClip == musics.Length) indexNowClip = 0;

        //задаем AudioClip и проигрываем
        GetComponent<AudioSource>().clip = musics[indexNowClip];
        GetComponent<AudioSource>().Play();
    }

    void Update()
    {
        //прогресс проигрываемой дорожки
        nowProgressMusic = (GetComponent<AudioSource>().time / GetComponent<AudioSource>().clip.length);

        //если трек закончился - начинаем новый
        if (!GetComponent<AudioSource>().isPlaying) PlayNext();
    }

    private void OnApplicationQuit()
    {
       Destroy(gameObject);
    }
}
