/*
 * Fades out a ring over 51 frames. Each Update alternates between the given color and its
 * half-gray blend, lowers alpha by 5 and widens the ring radius by 30.
 */
using UnityEngine;

/// <summary>
/// 多色の波紋
/// </summary>
public class ColorfulRingParticle : MonoBehaviour 
{
	/// <summary>波紋</summary>
	[SerializeField]
	private PolygonTable table;

	/// <summary>2色を格納するColor32</summary>
	private Color32[] ringColor;
	
	/// <summary>差し替え用カウンタ</summary>
	private float cnt;
	
	/// <summary>透明度</summary>
	private int alpha = 255;

	public void setColor(Color c)
	{
		ringColor = new Color32[]{ c, Color32.Lerp(c, Color.gray, 0.5f)};
	}

	void Update () 
	{
		if(alpha > 0){
			cnt += 0.5f;
			// cnt grows by 0.5, so the index reads 0,1,1,0,0,1 and the color switches every two
			// frames; setColor must run before the first Update.
			Color32 now = ringColor[(int)cnt % 2];
			now.a = (byte)alpha;

			alpha -= 5;
			if(alpha <= 0){ alpha = 0; }

			table.vectorLine.SetColor(now);
			table.BaseR += 30;
		}
	}
}
