/// <summary>
/// Empty base that the item property interfaces, such as IMovable, IHintable and ISelectable,
/// extend.
/// </summary>
public interface IItemProperty
{
}
