/*
 * Draws highlight borders over board cells, one pooled border object per row and column, tracked
 * in borderMap under a "row col" key. Init creates the pool, takes the board from the fight GUI
 * and starts an endless coroutine that pulses the material's alpha. ShowBorder adds or removes a
 * single border, and SelectLine, SelectCellList and ClearBorder build on it.
 */
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using Dravonix.UI;
using Dravonix.Unity;
using UnityEngine;
using UIExtension = Dravonix.Unity.UIExtension;

public class GUICellBorderLayer : MonoBehaviour
{

    public GameObject protoBorder;

    public Material material;
    public string materialColorTag;

    private GameObjectPool pool;
    private GUIBoard board;

    private Dictionary<string, GameObject> borderMap = new Dictionary<string, GameObject>();

    public void Init(GUIFight gui)
    {
        pool = new GameObjectPool(protoBorder);
        board = gui.uiBoard;

        Co.Start(MaterialAlphaAni());
    }

    /// <summary>
    /// Alpha rises linearly from 0.4 to 0.8 over one second, then falls back over the next,
    /// forever; halfway through the rise p is 0.5 and alpha is 0.6. The material itself is changed,
    /// so every border drawn with it pulses together.
    /// </summary>
    private IEnumerator MaterialAlphaAni()
    {
        while (true)
        {
            float time = UnityEngine.Time.time;
            while (time + 1f > UnityEngine.Time.time)
            {
                float p = (UnityEngine.Time.time - time)/1f;
                float a = 0.4f*p + 0.4f;
                if (material != null)
                {
                    material.SetColor(materialColorTag, new Color(1, 1, 1, a));
                }
                yield return null;
            }
            time = UnityEngine.Time.time;
            while (time + 1f > UnityEngine.Time.time)
            {
                float p = (UnityEngine.Time.time - time) / 1f;
                float a = -0.4f * p + 0.8f;
                if (material != null)
                {
                    material.SetColor(materialColorTag,new Color(1, 1, 1, a)) ;
                }
                yield return null;
            }
        }
    }

    public void ShowBorder(int row, int col, bool show)
    {
        // For row 2, col 3 the key is "2 3".
        string key = row + " " + col;

        if (show)
        {
            // Showing an existing border or hiding a missing one does nothing.
            if (borderMap.ContainsKey(key))
            {
                return;
            }

            // Converts the board's local cell position to world space and then into this layer's
            // local space, so borders line up even if the layer and the board have different
            // transforms.
            Vector2 cellPos = transform.InverseTransformPoint(
                              board.transform.TransformPoint(board.CalcCellPos(row, col)));

            GameObject border = pool.Alloc();
            border.transform.parent = transform;
            border.transform.localPosition = cellPos;
			border.transform.localScale = Vector3.one;

            borderMap[key] = border;
			border.SetActive(true);
        }
        else
        {
            if (borderMap.ContainsKey(key))
            {
                GameObject border = borderMap[key];
                pool.Dealloc(border);                
                borderMap.Remove(key);
            }
        }
    }

    public void SelectLine(int selectedRow)
    {       
        for (int i = 0; i < board.Rows; i++)
        {
            for (int j = 0; j < board.Cols; j++)
            {
                // Every cell is visited: cells in the selected row are shown and all others
                // hidden, leaving borders on that row only.
                ShowBorder(i, j, selectedRow == i);
            }
        }
    }

    public void SelectCellList(DataCellPosSet posList)
    {
        // Clears first so only the given positions stay bordered.
        ClearBorder();

        foreach (DataCellPos pos in posList)
        {
            ShowBorder(pos.Row, pos.Col, true);
        }
    }

    public void ClearBorder()
    {
        foreach (GameObject borderGo in borderMap.Values)
        {
            pool.Dealloc(borderGo);
        }

        borderMap.Clear();
    }

}
