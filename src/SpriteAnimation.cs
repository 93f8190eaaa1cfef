/*
 * Plays frame-by-frame sprite clips on a UISprite from serialized clip data. Each clip is expanded
 * into a flat list of sprite names, with one entry per tick a sprite is held, and FixedUpdate
 * steps through that list at the FPS rate. Looping clips wrap around. Others either freeze on
 * their last sprite or fall back to clip 0, then fire a one-shot finish callback. PlayAnimation
 * switches clips at once, and Start requires the initially selected clip to exist in the clip
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

public class SpriteAnimation : MonoBehaviour
{
    [System.Serializable]
    public class SpriteAnimo
    {
        [SerializeField]
        [HideInInspector]
        string spriteName;
        [SerializeField]
        [HideInInspector]
        int frame = 1;

        public string SpriteName
        {
            get
            {
                return spriteName;
            }
            set
            {
                spriteName = value;
            }
        }

        public int Frame
        {
            get
            {
                return frame;
            }
            set
            {
                frame = value;
            }
        }
    }

    [System.Serializable]
    public class MovieclipList
    {
        [SerializeField]
        [HideInInspector]
        string aniName = "newName";
        [SerializeField]
        [HideInInspector]
        bool loop;
        /// <summary>
        /// Added to the position captured at Start, not to the current one, so offsets do not add
        /// up across clips.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        Vector2 offset;
        [HideInInspector]
        [SerializeField]
        List<SpriteAnimo> sprite_list = new List<SpriteAnimo>();
        [SerializeField]
        [HideInInspector]
        int sprite_count;

        public string AniName
        {
            get
            {
                return aniName;
            }
            set
            {
                aniName = value;
            }
        }

        public bool Loop
        {
            get
            {
                return loop;
            }
            set
            {
                loop = value;
            }
        }

        public Vector2 Offset
        {
            get
            {
                return offset;
            }
            set
            {
                offset = value;
            }
        }

        public List<SpriteAnimo> Sprite_list
        {
            get
            {
                return sprite_list;
            }
            set
            {
                sprite_list = value;
            }
        }

        public int Sprite_count
        {
            get
            {
                return sprite_count;
            }
            set
            {
                sprite_count = value;
            }
        }
    }

    [UnityEngine.SerializeField]
    [UnityEngine.HideInInspector]
    int aniIndex;
    /// <summary>
    /// Set when there is no UISprite. FixedUpdate then does nothing once the clip table is built.
    /// </summary>
    bool stop;
    int num;

    /// <summary>
    /// The clip whose table is currently built. When it differs from aniIndex, FixedUpdate rebuilds
    /// the table.
    /// </summary>
    int curAniIndex = 0;
    public UISprite curSprite;
    /// <summary>
    /// Position in frameList of the next sprite to show.
    /// </summary>
    int frame;
    float myTime;
    float rate;

    Vector3 curPos;
    Vector3 newPos;

    bool freezeAtLastFrame = false;
    /// <summary>
    /// Set on reaching the end of a non-looping clip when freezing was requested. It stops all
    /// ticking until Index is set or PlayAnimation is called.
    /// </summary>
    bool freezed = false;

    Action finishAniCallback = null;

    [UnityEngine.SerializeField]
    [UnityEngine.HideInInspector]
    List<MovieclipList> aniArray = new List<MovieclipList>();
    [UnityEngine.SerializeField]
    [UnityEngine.HideInInspector]
    int fps = 30;
    [UnityEngine.HideInInspector]
    [UnityEngine.SerializeField]
    List<bool> foldOut_list = new List<bool>();

    readonly List<string> frameList = new List<string>();

    public int Index
    {
        get
        {
            return aniIndex;
        }
        set
        {
            // Unfreezes, so FixedUpdate resumes and rebuilds the table on the next tick if the
            // index changed.
            freezed = false;
            aniIndex = value;
        }
    }

    public List<MovieclipList> AniArray
    {
        get
        {
            return aniArray;
        }
        set
        {
            aniArray = value;
        }
    }

    public int FPS
    {
        get
        {
            return fps;
        }
        set
        {
            fps = value;
        }
    }

    public List<bool> FoldOut_list
    {
        get
        {
            return foldOut_list;
        }
        set
        {
            foldOut_list = value;
        }
    }

    /// <summary>
    /// Linear search that returns the first clip with that name, or -1.
    /// </summary>
    public int GetAnimationIndex(string name)
    {
        for (int i = 0; i < aniArray.Count; ++i)
        {
            if (aniArray[i] != null && aniArray[i].AniName == name)
            {
                return i;
            }
        }
        return -1;
    }

    public void PlayAnimation(string aniName, bool freezeAtLastFrame, Action callback = null)
    {
        // A null or unknown name is ignored, and the current clip keeps playing.
        if (aniName != null)
        {
            int aniIndex = GetAnimationIndex(aniName);
            if (aniIndex >= 0)
            {
                PlayAnimation(aniIndex, freezeAtLastFrame, callback);
            }
        }
    }

    public void PlayAnimation(int aniIndex, bool freezeAtLastFrame, Action callback = null)
    {
        // Forcing -1 makes FixedUpdate rebuild even when replaying the clip that froze. Otherwise
        // the index would match, frame would stay at the end, and nothing would play.
        if (freezed)
        {
            curAniIndex = -1;
        }
        freezed = false;
        this.aniIndex = aniIndex;
        this.freezeAtLastFrame = freezeAtLastFrame;
        this.finishAniCallback = callback;
        // Runs one step now so the new clip's first sprite is set without waiting for the next
        // physics tick. This step also advances the timer by one fixed step.
        FixedUpdate();
    }

    void Start()
    {
        curSprite = GetComponent<UISprite>();
        curPos = transform.localPosition;

        // aniIndex must be a valid clip index here, because the table build indexes aniArray
        // directly.
        InitAnimationTable(aniIndex);
    }

    public void ClearOnFinishCallback()
    {
        finishAniCallback = null;
    }

    void InitAnimationTable(int index)
    {
        curAniIndex = index;
        frameList.Clear();
        frame = 0;
        transform.localPosition = GetPos(index, curPos, aniArray[index].Offset);

        if (curSprite == null)
        {
            stop = true;
        }

        num = aniArray[index].Sprite_list.Count;
        rate = 1.0f / FPS;

        // For example, sprite A held 2 and sprite B held 1 give the table A, A, B.
        for (int i = 0; i < num; ++i)
        {
            for (int j = 0; j < aniArray[index].Sprite_list[i].Frame; ++j)
            {
                frameList.Add(aniArray[index].Sprite_list[i].SpriteName);
            }
        }

        if (curSprite != null && frameList.Count > 0)
        {
            curSprite.spriteName = frameList[0];
        }
    }

    void FixedUpdate()
    {
        if (freezed)
        {
            return;
        }
        if (curAniIndex != aniIndex)
        {
            InitAnimationTable(aniIndex);
        }
        if (stop)
        {
            return;
        }
        myTime += Time.fixedDeltaTime;
        if (myTime > rate)
        {
            // The timer is reset to zero rather than reduced by rate, so each sprite lasts a whole
            // number of fixed steps. For example, at 30 FPS with a 0.02 s step, the sprite changes
            // every 0.04 s.
            myTime = 0;

            if (frame < frameList.Count)
            {
                curSprite.spriteName = frameList[frame];
                // Resizes the sprite to its native size, so frames of different sizes each show
                // unscaled.
                curSprite.MakePixelPerfect();

                frame++;
                // Looping clips wrap here, and never reach the finish branch or the callback.
                if (aniArray[aniIndex].Loop && frame >= frameList.Count)
                {
                    frame = 0;
                }

                if (!aniArray[aniIndex].Loop && frame >= frameList.Count)
                {
                    if (freezeAtLastFrame)
                    {
                        freezed = true;
                        freezeAtLastFrame = false;
                    }
                    else
                    {
                        // Without freezing, the component falls back to clip 0 and shows its first
                        // sprite at once. Clip 0 must hold at least one sprite.
                        aniIndex = 0;
                        InitAnimationTable(0);
                        curSprite.spriteName = aniArray[0].Sprite_list[0].SpriteName;
                        curSprite.MakePixelPerfect();
                    }

                    // The callback fires once and is then cleared.
                    if (finishAniCallback != null)
                    {
                        finishAniCallback();
                        finishAniCallback = null;
                    }
                }
            }
        }
    }

    Vector3 GetPos(int index, Vector3 curPos, Vector3 offset)
    {
        return curPos + offset;
    }
}
