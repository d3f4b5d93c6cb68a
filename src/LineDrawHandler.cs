/*
 * Draws a pattern line by placing a LineRenderer's vertices on cached grid points. Awake fills a 3
 * by 5 grid from the children of each row object. drawLine then reads [row, column] pairs from
 * Patterns.Pat5 and places each vertex on the matching point.
 */
using UnityEngine;

public class LineDrawHandler : MonoBehaviour 
{
    const float LINE_POINTS = 5.0f;
    public LineRenderer[] lines;
    public GameObject[] lineRows;
    GameObject[,] linePointGrid;

    void Awake()
    {
        // The grid is fixed at 3 rows by 5 columns, so more than 3 lineRows or more than 5
        // children in a row would go out of range.
        linePointGrid = new GameObject[3, (int)LINE_POINTS];

        savePoints();
    }

    void savePoints()
    {
        for(int i=0;i<lineRows.Length;i++)
        {
            for (int j = 0; j < lineRows[i].transform.childCount; j++)
             {
                 // Children are found by their index as a name, e.g. child "2" of row 1 fills cell
                 // [1,2].
                 linePointGrid[i, j] = lineRows[i].transform.FindChild(string.Empty + j).gameObject;
             }
        }
    }

    /// <summary>
    /// rowId is 1-based (rowId 1 draws with lines[0]). Each pattern entry gives the grid row at [0]
    /// and the column at [1].
    /// </summary>
    public void drawLine(int rowId, int patternId)
    {
        int len = Patterns.Pat5[patternId].Length;

        lines[rowId - 1].SetVertexCount(len);
        lines[rowId - 1].gameObject.SetActive(true);
       
     

        int[][] pattern5 = Patterns.Pat5[patternId];

        for(int i=0;i<len;i++)
        {
            Vector3 pos = linePointGrid[pattern5[i][0], pattern5[i][1]].gameObject.transform.position;

            lines[rowId - 1].SetPosition(i, pos);
        }
    }

    public void disableLines()
    {
        for(int i=0;i<lines.Length;i++)
        {
            lines[i].gameObject.SetActive(false);
        }
    }
}
