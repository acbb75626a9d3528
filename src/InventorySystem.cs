// The namespace five puzzle scripts import (using InventorySystem;); nothing in it is used.
namespace InventorySystem
{
}
