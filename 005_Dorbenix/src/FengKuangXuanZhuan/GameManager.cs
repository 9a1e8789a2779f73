/*
 * A Singleton<GameManager> holding only the soundOn flag, true by default, with an empty
 * Initialize.
 */
namespace FengKuangXuanZhuan
{
    public class GameManager : Singleton<GameManager>
    {
        public bool soundOn = true;

        protected override void Initialize()
        {
        }
    }
}
