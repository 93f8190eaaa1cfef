/*
 * Turns keys and mouse swipes into a pending InputType each frame, then applies it to the
 * UIChoiceSelect on the same object: LEFT and RIGHT step its index down or up, and RELAX plays an
 * idle animation. Nothing happens while the selector's m_start is false.
 */
using UnityEngine;

public class UIChoiceCtrller : MonoBehaviour {

    public enum InputType
    {
        NONE = 0,
        INPUT = 1,
        INPUTOVER = 2,
        RELAX = 3,
        RIGHT = 4,
        LEFT = 5,
    }

    public InputType m_input;
    public UIChoiceSelect m_ChoiceSelect;

    private Vector2 m_mousePos;
    private Vector2 m_lastMousePos;
    public float m_mouseThreshold = 10;

	// Use this for initialization
	void Awake () 
    {
        m_ChoiceSelect = this.gameObject.GetComponent<UIChoiceSelect>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (!m_ChoiceSelect.m_start)
        {
            return;
        }
        GetInput();
        Ctrl();
	}

    private void GetInput()
    {
        if (m_input == InputType.LEFT && m_input == InputType.RIGHT && m_input == InputType.RELAX)
        {
            return;
        }

        // Later checks overwrite earlier ones, so in one frame a mouse press or release wins over
        // keys, and s wins over a and d; held keys set the input again every frame.
        if (Input.GetKey("a"))
        {
            m_input = InputType.LEFT;
        }

        if (Input.GetKey("d"))
        {
            m_input = InputType.RIGHT;
        }

        if (Input.GetKey("s"))
        {
            m_input = InputType.RELAX;
        }

        if (Input.GetMouseButtonDown(0))
        {
            m_input = InputType.INPUT;
            m_lastMousePos = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            m_mousePos = Input.mousePosition;
            m_input = InputType.INPUTOVER;
        }

        // A release less than m_mouseThreshold pixels from the press is a tap and means RELAX;
        // otherwise dragging right means LEFT. With threshold 10, pressing at x 100 and releasing
        // at x 150 lowers the index.
        if (m_input == InputType.INPUTOVER)
        {
            if (Mathf.Abs(m_mousePos.x - m_lastMousePos.x) < m_mouseThreshold)
            {
                m_input = InputType.RELAX;
            }
            else if (m_mousePos.x > m_lastMousePos.x)
            {
                m_input = InputType.LEFT;
            }
            else if (m_mousePos.x < m_lastMousePos.x)
            {
                m_input = InputType.RIGHT;
            }
        }
    }

    private void Ctrl()
    {
        if(m_input != InputType.LEFT && m_input != InputType.RIGHT && m_input != InputType.RELAX)
        {
            return;
        }

        if (m_input == InputType.LEFT)
        {
            m_ChoiceSelect.m_index--;
        }
        else if(m_input == InputType.RIGHT)
        {
            m_ChoiceSelect.m_index++;
        }
        else if(m_input == InputType.RELAX)
        {
            m_ChoiceSelect.PlayRelaxation();
        }
        m_input = InputType.NONE;
    }
}
