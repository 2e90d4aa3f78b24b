/*
 * Plays a sprite-sheet animation on a RawImage by stepping the material's texture offset across a
 * grid of XlineNum by YlineNum tiles. Start sizes one tile and schedules AnimationTexture every
 * 0.125 s. Each call shows the next tile, row by row from the top, and wraps after the last.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillFXManager : MonoBehaviour
{
    //X行数量	                 Y行数量
    public RawImage skill;
    public int XlineNum, YlineNum;

    private float iconwidth;
    private float iconheight;
    public float texWidth;
    public float texHeight;

    private int tileNum = 6; //序列帧中总片数 XlineNum * YlineNum;
    private int achievementIndex = 0;

    private float uWidth;
    private float vHeight;

    void Start()
    {
        Debug.Log(skill.texture.width + " " + skill.texture.height);
        // Integer division: a 256-pixel-wide texture with XlineNum 3 gives 85, not 85.33.
        iconwidth = skill.texture.width / XlineNum; //X方向分割
        iconheight = skill.texture.height / YlineNum; //Y方向分割

        uWidth = (float)iconwidth / skill.texture.width;
        vHeight = (float)iconheight / skill.texture.height;

        tileNum = XlineNum * YlineNum;

        Debug.Log(iconwidth + " " + iconheight);
        //修改图片大小
        skill.rectTransform.sizeDelta = new Vector2(iconwidth, iconheight) * 2;
        //修改贴图比例
        Vector2 desTiling = new Vector2(uWidth, vHeight);
        skill.material.SetTextureScale("_MainTex", desTiling);

        InvokeRepeating("AnimationTexture", 0f, 0.125f);
    }

    void AnimationTexture()
    {
        if (achievementIndex >= tileNum) achievementIndex = 0;


        // marksx is the row and marksy the column of the current tile.
        int marksx = (int)(achievementIndex / XlineNum);
        int marksy = (int)(achievementIndex % XlineNum);

        float defuaU = (marksy * uWidth);
        // UV origin is bottom-left while rows count from the top; for a 300x200 texture of 3
        // columns and 2 rows, index 4 is row 1, column 1, giving U 1/3 and V 0.
        float defuaV = (1.0f - vHeight - (marksx * vHeight));

        skill.material.SetTextureOffset("_MainTex", new Vector2(defuaU, defuaV));

        achievementIndex += 1;
      
    }

}
