/*
 * Plain serializable data; at the default factor of 100, one press changes a value by 0.01.
 */
using System;

/// <summary>
/// 环境位置/旋转/缩放（万分之一为单位），factor为每次按下的步长
/// </summary>
[Serializable]
public class EnvMoveData
{
    public int posx;
    public int posy;
    public int posz;
    public int rotx;
    public int roty;
    public int rotz;
    public int scalex;
    public int scaley;
    public int scalez;
    public int factor = 100;
}
