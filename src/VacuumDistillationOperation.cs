/// <summary>
/// 减压蒸馏操作：与常压蒸馏操作同一界面，数据不同
/// </summary>
public class VacuumDistillationOperation : AtmosphericDistillationOperation
{
}
