/*
 * Animates one choice item: its child jumps in or out from the left or right side, idles in a
 * stand loop, or plays a random relaxation clip.
 */
using UnityEngine;

public class UIChoiceMMAnimation : MonoBehaviour {

    public UIChoiceSelect m_choiceSelect;
    public GameObject m_child;
    public string m_aniName;
    public string[] m_relaxationAnis = {"relaxation_01","relaxation_02","relaxation_03"};

	// Use this for initialization
	void Awake () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Whenever no clip plays, stand_01 starts, so every jump-in or relaxation falls back to
        // standing.
        if (!m_child.animation.isPlaying)
        {
            m_child.animation.Play("stand_01");
        }


	}

    public void unShow(bool right)
    {
        if(!m_child.activeSelf)
        {
            return;
        }

        if (right)
        {
            m_aniName = "jumpout_r_01";
        }
        else
        {
            m_aniName = "jumpout_l_01";
        }

        m_child.animation.CrossFade(m_aniName);
        AnimationClip clip = m_child.animation.GetClip(m_aniName);
        // Schedules unShow by name for when the jump-out clip's length has passed, so the child is
        // hidden after the clip.
        Invoke("unShow", clip.length);
    }

    public void Show(bool right)
    {
        if(m_child.activeSelf)
        {
            return;
        }

        m_child.SetActive(true);
        if (right)
        {
            m_aniName = "jumpin_r_01";
        }
        else
        {
            m_aniName = "jumpin_l_01";
        }

        m_child.animation.Play(m_aniName);
    }

    public void unShow()
    {
        m_child.SetActive(false);
    }

    public void Show()
    {
        m_child.SetActive(true);
    }

    public void PlayRelaxation()
    {
        // Random.Range with integers excludes the upper bound, so any listed clip can be picked.
        m_child.animation.Play(m_relaxationAnis[Random.Range(0, m_relaxationAnis.Length)]);
    }
}
