# The one command: `make test` builds the native stand-ins and the solution, then runs every test.
NATIVE := $(CURDIR)/stubs/native/lib
export LD_LIBRARY_PATH := $(NATIVE):$(LD_LIBRARY_PATH)
export MONO_IOMAP := all

.PHONY: all native build test
all: build

native:
	$(MAKE) -C stubs/native

build: native
	dotnet build Obnotra.slnx -nologo -v q

test: build
	dotnet test tests/Tests.csproj --no-build -nologo
