namespace Assets.Scripts
{
    /// <summary>
    /// An item planned for the food strip before its object is taken from the pool. A struct, so
    /// an unset one reads as the first class, subclass and colour.
    /// </summary>
    public struct PregeneratedItem
    {
        public Item.ItemClasses ItemClass;
        public Item.ItemSubclasses ItemSubclass;
        public MonsterColors.Colors SkinColor;

        public PregeneratedItem(Item.ItemClasses itemClass, Item.ItemSubclasses itemSubclass, MonsterColors.Colors skinColor)
        {
            ItemClass = itemClass;
            ItemSubclass = itemSubclass;
            SkinColor = skinColor;
        }
    }
}
