/// <summary>
/// East-world plant decoration row (StatueProxy keeps the table; no field is read yet).
/// </summary>
public class PlantsVO
{
}
