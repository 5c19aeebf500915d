namespace CloudDAL.Adapter54.FactoryClasses
{
}
