/*
 * Holds one sort key: a property name and its sort direction.
 */
namespace Ralnolix.QueryExpressions
{
    public class OrderByClause
    {
        private string propertyName;
        private bool ascending;
        public string PropertyName {
            get => propertyName;
            set => propertyName = value;
        }

        /// <summary>
        /// Defaults to false, so a new clause is descending until set.
        /// </summary>
        public bool Ascending {
            get => ascending;
            set => ascending = value;
        }
    }
}
