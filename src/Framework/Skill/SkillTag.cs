namespace Framework.Skill
{
    /// <summary>
    /// Kinds a skill can be tagged with in the inspector and asked about with BaseSkill.HasTag.
    /// </summary>
    public enum SkillTag
    {
        ATTACK,
        SUPPORT
    }
}
