/*
 * An empty class with only a default constructor, holding no data.
 */
namespace PrintAgent.Models {
    public class MyClass {
        public MyClass() {
        }
    }
}
