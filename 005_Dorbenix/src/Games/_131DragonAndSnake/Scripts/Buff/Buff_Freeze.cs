namespace Games._131DragonAndSnake.Scripts.Buff
{
    /// <summary>
    /// 冰冻：不能移动、不能转弯
    /// </summary>
    public class Buff_Freeze : Buff
    {
        public override string Name { get { return "冰冻"; } }

        public Buff_Freeze() : base(3, true)
        {
        }

        public override void Do(BaseStatus current, BaseStatus baseStatus)
        {
            current.canMove = false;
            current.canRotate = false;
        }
    }
}
