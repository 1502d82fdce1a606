namespace Obnotra.Lxi.Communication{
    /// <summary>
    /// Represents the method that handles an error raised while loading cards.
    /// </summary>
    public delegate void LoadCardsExceptionHandler(object source, InitEventArgs e);
}//Obnotra.Lxi.Communication
