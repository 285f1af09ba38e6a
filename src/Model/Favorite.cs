/*
 * A StockAndFavorite list that adds nothing, kept as its own type.
 */
namespace StockFiler_MVVM.Model {
    internal class Favorite : StockAndFavorite {
    }
}
