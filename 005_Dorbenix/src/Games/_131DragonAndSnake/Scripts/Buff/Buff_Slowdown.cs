namespace Games._131DragonAndSnake.Scripts.Buff
{
    /// <summary>
    /// 减速：移动速度减半
    /// </summary>
    public class Buff_Slowdown : Buff
    {
        public override string Name { get { return "减速"; } }

        public Buff_Slowdown() : base(3.5f, true)
        {
        }

        public override void Do(BaseStatus current, BaseStatus baseStatus)
        {
            current.moveSpeed = baseStatus.moveSpeed / 2;
        }
    }
}
