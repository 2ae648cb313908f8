/// <summary>
/// Story node precondition types (StoryPreConditionVO.m_preConditionType).
/// </summary>
public class StoryNodeTypeAll
{
    public const int StoryNode = 0;
    public const int SickRoom = 1;
    public const int NodeConflict = 2;
    public const int TEST_RESULT = 3;
}
