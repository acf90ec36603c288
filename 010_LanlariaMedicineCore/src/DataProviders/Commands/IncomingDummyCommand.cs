namespace Lanlaria.Medicine.Core.DataProviders.Commands
{
    /// <summary>
    /// Представляет собой команду с дамми.
    /// </summary>
    public class IncomingDummyCommand
    {
        /// <summary>
        /// Возвращает или задает команду с дамми. 
        /// </summary>
        public IncomingDummySignal Command { get; set; }
        /// <summary>
        /// Возвращает или задает идентификатор команды.
        /// </summary>
        public byte Id { get; set; }
        /// <summary>
        /// Возвращает или задает данные команды.
        /// </summary>
        public byte[] Data { get; set; }
    }
}
