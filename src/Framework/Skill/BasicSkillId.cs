namespace Framework.Skill
{
    /// <summary>
    /// The ids of a hero's six skills, in order. Constants rather than an enum, as they are case
    /// labels in switches on an int skill id.
    /// </summary>
    public static class BasicSkillId
    {
        public const int FIRST = 0;
        public const int SECOND = 1;
        public const int THIRD = 2;
        public const int FORTH = 3;
        public const int FIFTH = 4;
        public const int SIXTH = 5;
    }
}
