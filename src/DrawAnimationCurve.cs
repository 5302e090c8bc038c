/*
 * Plots an AnimationCurve into TargetTexture and reports its peak. The method copies EmptyTexture
 * over it, then sets one green pixel per column, applies the texture and returns the peak as
 * "<value> at <x>RPM".
 */
using UnityEngine;

public class DrawAnimationCurve
{
	public static string Draw(AnimationCurve SourceCurve, Texture2D EmptyTexture, Texture2D TargetTexture, float XFrom, float XTo, float YFrom, float YTo)
	{
		float MaxValue = 0;
		float MaxValueX = 0; 

		// Reset the texture
		for(int x = 0; x < EmptyTexture.width; x++)
		{
			for(int y = 0; y < EmptyTexture.height; y++)
			{	
				Color pixelColor = EmptyTexture.GetPixel(x,y);

				TargetTexture.SetPixel(x,y,pixelColor);
			}
		}
			
		float XRange = XTo - XFrom;
		float YRange = YTo - YFrom;

		for(int x = 0; x < EmptyTexture.width; x++)
		{	
			float FuncX = XFrom + (x * (XRange/EmptyTexture.width));
			float FuncY = SourceCurve.Evaluate(FuncX);
			
			// The pixel row is height * FuncY / YRange. For example, height 100, YRange 200 and
			// FuncY 50 give row 25. FuncY 0 makes the divisor infinite, so the pixel lands in row
			// 0. MaxValue starts at 0, so a curve that never rises above 0 reports "0 at 0RPM".
			float Value = EmptyTexture.height / (YRange/FuncY);
			
			TargetTexture.SetPixel(x,(int)Value,Color.green);
			
			if (FuncY > MaxValue) {
				MaxValue = FuncY;
				MaxValueX = (int)FuncX;
			}
		}
			
		TargetTexture.Apply();
		
		return ((int)MaxValue) + " at " + ((int)MaxValueX) + "RPM";		
	}
}
