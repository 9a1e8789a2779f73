namespace Games._131DragonAndSnake.Scripts.Buff
{
    /// <summary>
    /// 无敌：不受减益影响
    /// </summary>
    public class Buff_Invincible : Buff
    {
        public override string Name { get { return "无敌"; } }

        public Buff_Invincible() : base(3, false)
        {
        }

        public override void Do(BaseStatus current, BaseStatus baseStatus)
        {
            current.isInvinclbe = true;
        }
    }
}
