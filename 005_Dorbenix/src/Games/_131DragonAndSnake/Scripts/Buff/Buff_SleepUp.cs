namespace Games._131DragonAndSnake.Scripts.Buff
{
    /// <summary>
    /// 加速：移动速度加倍
    /// </summary>
    public class Buff_SleepUp : Buff
    {
        public override string Name { get { return "加速"; } }

        public Buff_SleepUp() : base(5, false)
        {
        }

        public override void Do(BaseStatus current, BaseStatus baseStatus)
        {
            current.moveSpeed = baseStatus.moveSpeed * 2;
        }
    }
}
