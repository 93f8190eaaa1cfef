/*
 * Keeps one of m_objects shown as the current choice. Update compares m_index with last frame's
 * value; on a change while waiting, it wraps the index, jumps the other items out toward one side,
 * and after m_jumpInTime jumps the chosen item in from the other side. Changes made during that
 * animation are undone.
 */
using UnityEngine;

public class UIChoiceSelect : MonoBehaviour {

    public enum Stage
    {
        Waite = 0,
        Ani = 1
    }

    public UIChoiceMMAnimation[] m_objects;
    public int m_index;//代表当前需要显示的项
    public Stage m_stage = Stage.Waite;
    public bool m_right = false;
    public float m_jumpInTime = 1.0f;
    public bool m_start = true;
    private float m_startJumpTime;

    private int m_indexTemp;

	// Use this for initialization
	void Start () 
    {
        // Links each item back to this selector, then shows the starting item at once without
        // animation.
        foreach(UIChoiceMMAnimation animation in m_objects)
        {
            animation.m_choiceSelect = this;
        }
        if(m_start)
        {
            Show(m_index);
        }
	}

    void Init()
    {
        Show(m_index);
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (!m_start)
        {
            return;
        }
        if(m_indexTemp != m_index)
        {
            if(m_stage == Stage.Waite)
            {
                // A higher index jumps items out with m_right false, a lower one with it true.
                if (m_index > m_indexTemp)
                {
                    m_right = false;
                }
                else if (m_index < m_indexTemp)
                {
                    m_right = true;
                }

                // C# % keeps the sign, so negatives are moved into range: with three items, -1
                // becomes 2 and 3 becomes 0.
                m_index = m_index % m_objects.Length;
                if (m_index < 0)
                {
                    m_index = m_objects.Length - Mathf.Abs(m_index);
                }

                unShowAll(m_index, m_right);
                m_stage = Stage.Ani;
                m_startJumpTime = Time.time;
            }
            else
            {
                m_index = m_indexTemp;
            }
        }

        m_index = m_index % m_objects.Length;
        if (m_index < 0)
        {
            m_index = m_objects.Length - Mathf.Abs(m_index);
        }

        if(m_stage == Stage.Ani)
        {
            // A value of -1 marks that no jump-in is pending, so this runs once per change.
            if (m_startJumpTime > 0 && (Time.time - m_startJumpTime >= m_jumpInTime))
            {
                m_index = m_index % m_objects.Length;
                if (m_index < 0)
                {
                    m_index = m_objects.Length - Mathf.Abs(m_index);
                }

                // The chosen item enters from the side opposite the one the others left by.
                m_objects[m_index].Show(!m_right);
                m_stage = Stage.Waite;
                m_startJumpTime = -1;
            }
        }

        // Remembering this frame's index lets the next frame detect a change made from outside,
        // such as by UIChoiceCtrller.
        m_indexTemp = m_index;
	}

    private void unShowAll(int index, bool right)
    {
        index = index % m_objects.Length;
        if (m_index < 0)
        {
            m_index = m_objects.Length - Mathf.Abs(m_index);
        }

        for (int i = 0; i < m_objects.Length;i++)
        {
            if (i != index)
            {
                m_objects[i].unShow(right);
            }
        }
    }

    private void Show(int index)
    {
        // Switches items on and off at once, without jump animations.
        index = index % m_objects.Length;
        if (m_index < 0)
        {
            m_index = m_objects.Length - Mathf.Abs(m_index);
        }
        for (int i = 0; i < m_objects.Length; i++)
        {
            if (i != index)
            {
                m_objects[i].unShow();
            }
            else
            {
                m_objects[i].Show();
            }
        }
    }

    public void PlayRelaxation()
    {
        m_index = m_index % m_objects.Length;
        if (m_index < 0)
        {
            m_index = m_objects.Length - Mathf.Abs(m_index);
        }
        m_objects[m_index].PlayRelaxation();
    }
}
