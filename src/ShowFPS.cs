using UnityEngine;

/// <summary>
/// Frame rate counter (AppConst.IsShowLogger): logs the frames per second every few seconds.
/// </summary>
public class ShowFPS : MonoBehaviour
{
    private const float Interval = 5f;
    private float m_LastTime;
    private int m_Frames;

    void Start()
    {
        m_LastTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        m_Frames++;
        float now = Time.realtimeSinceStartup;
        if (now - m_LastTime >= Interval)
        {
            Debug.Log("FPS: " + (m_Frames / (now - m_LastTime)).ToString("0.0"));
            m_Frames = 0;
            m_LastTime = now;
        }
    }
}
