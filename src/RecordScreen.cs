using UnityEngine;

/// <summary>
/// Скриншот и сохранение кадров
/// </summary>
[AddComponentMenu("Others/RecordScreen")]
public class RecordScreen : MonoBehaviour
{
	#region inspector

    //запистываем или нет
    public bool isRecording = false;

    //Количество кадров скриншота
    public int capturedFrame = 0;
    /// <summary>
    /// Frames per second for recording. Zero makes the interval infinite, so no frame is ever
    /// recorded.
    /// </summary>
    public int fps = 24;

    //Время последнего кадра
    public float lastFrameTime = 0;

    //Запись в файл
    public string fileName = "изображение ";

    //формат файла
    public string file_format = "png";

	#endregion

    //Запуск
    void Start()
    {

    }

    /// <summary>
    /// события грамма
    /// </summary>
    void Update()
    {
        //Сохранении изображения
        if (Input.GetKeyDown("p"))
        {
            ScreenShot();
        }

        //запись содержимого
        if (Input.GetKeyDown("r"))
        {
            // R toggles recording. Frames continue until it is pressed again.
            isRecording = !isRecording;
        }
        if (isRecording)
        {
            RecordImages();
        }
    }

    [ContextMenu("ScreenShot")]
    void ScreenShot()
    {
        Application.CaptureScreenshot(fileName + " " + capturedFrame + "." + file_format);
        // Screenshots and recorded frames share one counter, so their names never collide.
        capturedFrame++;
    }

    void RecordImages()
    {
        // Frames are taken at the next Update after each 1/fps interval, so real spacing depends
        // on the frame rate.
        if (Time.time >= lastFrameTime + 1f / fps)
        {
            Application.CaptureScreenshot(fileName + " " + capturedFrame + "." + file_format);
            capturedFrame++;
            lastFrameTime = Time.time;
        }
    }
}
