/*
 * Awake runs makeLines, which reaches coastValigate; that returns until vectorObject exists and
 * then calls makeFivo.
 */
using UnityEngine;
using Vectrosity;
using System.Text;

public class CoasterFivo : CoasterBase
{

    [SerializeField]
    Color32[] colors;

    [SerializeField]
    float gameRecter = 90;

    StringBuilder sb;

    [SerializeField]
    int fiboN = 5;
    int ft = 5;

    void Awake()
    {
        makeLines();
    }

    public override void updateCoast()
    {

    }


    void makeFivo()
    {
    }

    public override void coastValigate()
    {
        if (vectorObject == null)
        {
            return;
        }
        makeFivo();
    }
}
