using System;

namespace Components {
    //Ошибка матрицы переключателей: индекс вне границ, массив состояний не того размера.
    public class MatrixException : Exception
    {
        public MatrixException(string message)
            : base(message)
        {
        }
    }
}
