/*
 * Draws an integer as a row of digit sprites. Each call clears the object's children, adds one
 * atlas sprite per character of the number, then lays them out with a UIGrid using width and
 * pivot. Init names sprites with a prefix plus the digit; InitSmallNum uses the bare digit.
 */
using UnityEngine;

public class ImageNum : MonoBehaviour {

    public UIAtlas atlas;
    
    UIGrid mGrid;
    public int num;
    public int X = 30;
    public int Y=30;
    public int width = 30;
    public UIWidget.Pivot pivot=UIWidget.Pivot.Left;
    public int depth=3;

    public void Init(int num)
    {
        Defination.ClearTrans(transform);
        this.num = num;

        UIGrid grid = gameObject.GetComponent<UIGrid>();
        // Reuses an existing UIGrid so that repeated calls don't stack components on the same
        // object.
        mGrid = grid == null ? gameObject.AddComponent<UIGrid>() : grid;

        // For 205 this gives '2', '0', '5', one sprite each, in reading order. A negative number
        // also yields a '-' character, which needs a matching sprite name.
        char[] nums = num.ToString().ToCharArray();
        for (int i = 0; i < nums.Length; i++)
        {
            string spriteName = "Num2_" + nums[i].ToString();
            UISprite sp = NGUITools.AddSprite(gameObject, atlas, spriteName);
            sp.MakePixelPerfect();
            sp.depth = depth;
        }
        mGrid.cellWidth = width;
        mGrid.pivot = pivot;
        mGrid.Reposition();
    }

    public void InitSmallNum(int num)
    {
        Defination.ClearTrans(transform);
        this.num = num;

        UIGrid grid = gameObject.GetComponent<UIGrid>();
        mGrid = grid == null ? gameObject.AddComponent<UIGrid>() : grid;

        char[] nums = num.ToString().ToCharArray();
        for (int i = 0; i < nums.Length; i++)
        {
            string spriteName = nums[i].ToString();
            UISprite sp = NGUITools.AddSprite(gameObject, atlas, spriteName);
            sp.MakePixelPerfect();
            sp.depth = depth;
        }
        mGrid.cellWidth = width;
        mGrid.pivot = pivot;
        mGrid.Reposition();
    }
}
