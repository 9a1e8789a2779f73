/*
 * Holds a pair of integer grid coordinates, X and Y, set by the constructor.
 */
namespace Scripts.Base
{
  public class FruitNode_lts_001
  {
    public int X;
    public int Y;

    public FruitNode_lts_001(int x,int y)
    {
      X = x;
      Y = y;
    }
  }
}
