namespace Games._131DragonAndSnake.Scripts.Buff
{
    /// <summary>
    /// 吸尘：吃东西范围加倍
    /// </summary>
    public class Buff_Eat : Buff
    {
        public override string Name { get { return "吸尘"; } }

        public Buff_Eat() : base(5, false)
        {
        }

        public override void Do(BaseStatus current, BaseStatus baseStatus)
        {
            current.eatRa = baseStatus.eatRa * 2;
        }
    }
}
