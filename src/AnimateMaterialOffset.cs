using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Steps through a sprite sheet of numRows × numColumns frames, left to right and then down,
/// wrapping back to the first frame.
/// </summary>
public class AnimateMaterialOffset : MonoBehaviour
{
    public int numRows;
    public int numColumns;
    public float timeOnFrame;
    public int materialIdx;

    private float m_timer;
    private Material material;
    private Material[] materials;
    private int numFrames;
    public int rowIdx;      // The current row index of the uv
    public int columnIdx;   // The current column index of the uv

    private void Awake ()
    {
        numFrames = numRows * numColumns;
        // Using .materials makes a copy of the material for this renderer, so other objects
        // sharing the original do not animate.
        materials = GetComponent<Renderer> ().materials;
        material = materials[materialIdx];
        SetMatOffset (0.0f, 0.0f);
    }

    private void FixedUpdate()
    {
        // Runs in FixedUpdate, so frames advance on the physics tick and each frame lasts at least
        // timeOnFrame.
        m_timer += Time.deltaTime;
        if (m_timer >= timeOnFrame)
        {
            m_timer = 0;
            columnIdx++;         // Move to next cell horizontally
            if (columnIdx >= numColumns)
            {
                columnIdx = 0;
                rowIdx++;    // Move to next cell vertically
                if (rowIdx >= numRows)
                {
                    rowIdx = 0;
                }
            }
            // Offset is index divided by count, e.g. column 2 of 4 and row 1 of 2 gives (0.5,
            // 0.5).
            SetMatOffset ((float)columnIdx / numColumns, (float)rowIdx / numRows);
        }
    }

    private void SetMatOffset(float x, float y)
    {
        material.SetTextureOffset ("_MainTex", new Vector2 (x, y));
    }

    private void OnDestroy ()
    {
        // The copies made in Awake belong to this object and go with it.
        foreach (Material m in materials)
            Destroy (m);
    }
}
