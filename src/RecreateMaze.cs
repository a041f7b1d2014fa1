/*
 * Builds the grid of cells row by row from the wall records. It then marks the entrance, the exit
 * and the optional key and lock, colours a 2D maze, shows the opponent's model, places the players
 * and camera, and starts the game. The layout is written into MazeGen, whose prefabs and markers
 * it uses.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rebuilds on the joining phone the maze that the room's properties describe, laid out as
/// MazeGen lays it. MazeRecL holds one wall record per cell: x = +Clmns wall, y = -Clmns wall,
/// z = +1 wall, w = -1 wall; 0 means open.
/// </summary>
public class RecreateMaze : MonoBehaviour
{
    public List<Vector4> MazeRecL;
    public List<Transform> AllCells = new List<Transform>();
    public MazeGen mazeGen;
    public managerSC manager;
    public MultiPManager multiManager;

    public void MazeRec(int exitCell, int rows, int clmns, int keyIdx, bool keyB, int diff, int mzColor, int fm)
    {
        float CellSize = 3.5f;
        // Centres the columns around x = 0, shifted by 0.12: with clmns 5, sTX = -(3.5 * 6 / 2) -
        // 0.12 = -10.62.
        float sTX = ((CellSize * (clmns + 1) / 2) * -1) - 0.12f;
        float Dpth = -9;
        for (int row = 0; row < rows; row++)
        {
            for (int column = 0; column < clmns; column++)
            {
                GameObject CellOj = Instantiate(mazeGen.CellPref, mazeGen.MazeP);
                CellOj.transform.localPosition = new Vector3(column * CellSize + sTX, Dpth, row * CellSize);
                AllCells.Add(CellOj.transform);
                CellSC cell = CellOj.GetComponent<CellSC>();
                // Records are read in row-major order at index row * clmns + column, so MazeRecL
                // needs rows * clmns entries and AllCells must start empty.
                Vector4 rec = MazeRecL[AllCells.Count - 1];
                if (rec.x == 0) { cell.Up.SetActive(false); }
                if (rec.y == 0) { cell.Dn.SetActive(false); }
                if (rec.z == 0) { cell.Ri.SetActive(false); }
                if (rec.w == 0) { cell.Le.SetActive(false); }
            }
        }
        mazeGen.Rows = rows; mazeGen.Clmns = clmns;
        mazeGen.KeyB = keyB; mazeGen.KeyCllIndx = keyIdx;

        // The entrance is the middle cell of row 0.
        CellSC entrance = AllCells[clmns / 2].GetComponent<CellSC>();
        // Removing the entrance cell's down wall opens the maze to the outside; clmns / 2 rounds
        // down, so 4 columns use index 2.
        entrance.Dn.SetActive(false);
        entrance.Entrance = true;
        mazeGen.Entrance.position = entrance.Dn.transform.position;

        CellSC exit = AllCells[exitCell].GetComponent<CellSC>();
        if (keyB)
        {
            Vector3 exitWallPos = exit.Up.transform.position;
            mazeGen.LockPref.position = new Vector3(exitWallPos.x, exitWallPos.y + 0.41f, exitWallPos.z);
            CellSC keyCell = AllCells[keyIdx].GetComponent<CellSC>();
            mazeGen.KeyPref.position = keyCell.CenterSP.transform.position;
            keyCell.Key = true;
        }
        // In 3D the exit wall is switched off; in 2D only its sprite is hidden, so the wall object
        // stays in place.
        if (mazeGen.Mz3d) { exit.Up.SetActive(false); }
        else { exit.Up.GetComponent<SpriteRenderer>().enabled = false; }
        exit.Exit = true;

        // Only a 2D maze is recoloured, and only when mzColor indexes MazeColors; every child of
        // every cell must have a SpriteRenderer.
        if (mazeGen.MazeColors.Count > mzColor && !mazeGen.Mz3d)
        {
            foreach (Transform cell in AllCells)
                foreach (Transform part in cell)
                    part.GetComponent<SpriteRenderer>().color = mazeGen.MazeColors[mzColor];
        }
        // The opponent's model follows the builder's character (CharS: 1 boy, 2 girl).
        multiManager.SecondPlFM = fm;
        GameObject model = fm == 2 ? multiManager.FemaleP : multiManager.MaleP;
        if (model) { model.SetActive(true); }

        if (!mazeGen.Mz3d)
        {
            mazeGen.playersc.AfterMazeGen(entrance.CenterSP.transform.position);
            Vector3 startposP = AllCells[clmns / 2].position;
            multiManager.StartPos.position = new Vector3(startposP.x, startposP.y - 1, startposP.z);
        }
        // Players are placed before the camera is fitted to the grid, and StartGame runs last.
        multiManager.SetPlayerInitPos();
        manager.SetupCam(clmns);
        manager.AdjustCamPos(AllCells, rows, clmns, diff);
        multiManager.StartGame();
    }
}
