    public class Const
    {
        /// <summary>
        /// Indexed by world, in the same order as WORLD_NAMES.
        /// </summary>
        public static readonly int[] WORLD_LEVELS     = new int[]{1000,1000};                            // 환경에 추가된 월드
        public static readonly int[] UNLOCK_STAR      = new int[2];                     // 월드 오픈및 잠금해제에 필요한 두별의 수.
        public static readonly string[] WORLD_NAMES   = { "Beginner", "Expert" };
    }
