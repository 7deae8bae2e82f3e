public enum ItemType
{
    None,
    Gun
}
